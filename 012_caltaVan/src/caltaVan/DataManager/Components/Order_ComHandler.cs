/*
 * Forwards order requests to subscribers through three events: one for a single order, one for a
 * list of orders and one for a multi-leg order. The setAction overloads wrap their argument in a
 * nested EventArgs class and call a protected virtual raiser, which does nothing when no handler
 * is attached. NewOrderMultiLeg raises its event directly and passes on the caller's sender
 * instead of this handler. The class keeps no data of its own besides the handler lists.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinToolbars;
using caltaVan.NewOrderInfo;

namespace caltaVan.DataManager.Components
{
    public class Order_ComHandler
    {
        public class LevelIIActionEventEventArgs : EventArgs
        {
            /// <summary>
            /// The parameterless constructor leaves NewOrderSingleInfo null until it is set.
            /// </summary>
            public LevelIIActionEventEventArgs()
            {
            }

            public LevelIIActionEventEventArgs(NewOrderSingleInfo newOrderSingleInfo)
            {
                NewOrderSingleInfo = newOrderSingleInfo;
            }
            public NewOrderSingleInfo NewOrderSingleInfo { get; set; }
        }

        public class LevelIIActionsEventEventArgs : EventArgs
        {
            /// <summary>
            /// Here too the list stays null unless it is passed in or set later.
            /// </summary>
            public LevelIIActionsEventEventArgs()
            {
            }

            public LevelIIActionsEventEventArgs(List<NewOrderSingleInfo> newOrderSingleInfos)
            {
                NewOrderSingleInfos = newOrderSingleInfos;
            }

            public List<NewOrderSingleInfo> NewOrderSingleInfos { get; set; }
        }

        public delegate void LevelIIActionEventHandler(object sender, LevelIIActionEventEventArgs e);

        public event LevelIIActionEventHandler LevelIIActionEvent;

        public delegate void LevelIIActionsEventHandler(object sender, LevelIIActionsEventEventArgs e);

        public event LevelIIActionsEventHandler LevelIIActionsEvent;
        
        public void setAction(NewOrderSingleInfo newOrderSingleInfo)
        {
           OnLevelIIActionEvent(new LevelIIActionEventEventArgs(newOrderSingleInfo));
        }
        public void setAction(List<NewOrderSingleInfo> newOrderSingleInfos)
        {
            OnLevelIIActionsEvent(new LevelIIActionsEventEventArgs(newOrderSingleInfos));
        }

        protected virtual void OnLevelIIActionEvent(LevelIIActionEventEventArgs e)
        {
            if (LevelIIActionEvent != null)
            {
                LevelIIActionEvent(this, e);
            }
        }
        protected virtual void OnLevelIIActionsEvent(LevelIIActionsEventEventArgs e)
        {
            if (LevelIIActionsEvent != null)
            {
                LevelIIActionsEvent(this, e);
            }
        }

        public delegate void NewMultiLegOrder_EventHandler(object sender, NewMultiLegOrder o);
        public event NewMultiLegOrder_EventHandler evtNewMultiLegOrder;
        /// <summary>
        /// A handler sees the sender given here rather than this object, and it receives the order
        /// itself rather than an EventArgs.
        /// </summary>
        public void NewOrderMultiLeg(object sender, NewMultiLegOrder o)
        {
			if (evtNewMultiLegOrder != null)
				evtNewMultiLegOrder(sender, o);
		}
    }
}
