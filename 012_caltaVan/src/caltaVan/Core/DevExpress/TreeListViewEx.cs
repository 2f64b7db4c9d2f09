/*
 * Extends the DevExpress TreeListView through its factory chain so that tree nodes can be looked
 * up by id from the view, and so that unbound column values are computed by a custom descriptor.
 * The view creates the provider, the provider creates the controller, and the controller creates
 * the nodes info and data helper. Each layer keeps the object it created. TreeListNodesInfoEx
 * rebuilds an id-to-node dictionary each time the node cache is created. GetNodeByRowIndex passes
 * its argument down the chain as that id, so lookups return null until the chain and the cache
 * exist.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.Data;
using DevExpress.Data.TreeList;
using DevExpress.Data.Helpers;
using DevExpress.Data.TreeList.DataHelpers;

namespace caltaVan.Core.DevExpress
{
    public class TreeListViewEx : TreeListView
    {
        /// <summary>
        /// Assigned when the base view calls CreateDataProvider, and null before that.
        /// </summary>
        public TreeListDataProviderEx TreeListDataProvider { get; private set; }

        /// <summary>
        /// The row index is used directly as a node id. The result is null when no node has that id
        /// or the cache has not been built.
        /// </summary>
        public TreeListNode GetNodeByRowIndex(int rowIndex)
            => TreeListDataProvider?.LookupNodeById(rowIndex);

        protected override TreeListDataProvider CreateDataProvider()
        {
            TreeListDataProvider = new TreeListDataProviderEx(this);
            return TreeListDataProvider;
        }
    }

    public class TreeListDataProviderEx : TreeListDataProvider
    {
        TreeListDataControllerEx _controller;
        public TreeListDataProviderEx(TreeListView view)
            : base(view)
        { }


        public TreeListNode LookupNodeById(int id)
            => _controller?.LookupNodeById(id);

        protected override TreeListDataController CreateDataController()
        {
            _controller = new TreeListDataControllerEx(this);
            return _controller;
        }
    }

    public class TreeListDataControllerEx : TreeListDataController
    {
        TreeListNodesInfoEx _nodesInfo;
        public TreeListDataControllerEx(TreeListDataProvider dataProvider)
            : base(dataProvider)
        { }


        public TreeListNode LookupNodeById(int id)
            => (TreeListNode)_nodesInfo?.LookupNodeById(id);

        protected override TreeListNodesInfo CreateNodesInfo()
        {
            _nodesInfo = new TreeListNodesInfoEx(this);
            return _nodesInfo;
        }
        /// <summary>
        /// With no DataSource, the unbound helper is used. Self-reference mode gets the extended
        /// helper. The other two modes use the stock helpers, so only the unbound and
        /// self-reference paths get TreeListUnboundPropertyDescriptorEx. Any other mode throws.
        /// </summary>
        protected override TreeListDataHelperBase CreateDataHelper()
        {
            if (DataSource == null) return new TreeListUnboundDataHelperEx(this);
            switch (DataProvider.View.TreeDerivationMode)
            {
                case TreeDerivationMode.Selfreference:
                    return new TreeListSelfReferenceDataHelperEx(this, DataSource);
                case TreeDerivationMode.ChildNodesSelector:
                    return new TreeListHierarchicalDataHelper(this, DataSource);
                case TreeDerivationMode.HierarchicalDataTemplate:
                    return new TreeListHierarchicalDataTemplateHelper(this, DataSource);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
    public class TreeListUnboundDataHelperEx : TreeListUnboundDataHelper
    {
        public TreeListUnboundDataHelperEx(TreeListDataControllerBase controller)
            : base(controller)
        { }
        protected override TreeListUnboundPropertyDescriptor CreateUnboundPropertyDescriptor(UnboundColumnInfo info)
        {
            return new TreeListUnboundPropertyDescriptorEx(Controller, info);
        }
    }

    public class TreeListSelfReferenceDataHelperEx : TreeListSelfReferenceDataHelper
    {
        public TreeListSelfReferenceDataHelperEx(TreeListDataControllerBase controller, object dataSource)
            : base(controller, dataSource)
        { }
        protected override TreeListUnboundPropertyDescriptor CreateUnboundPropertyDescriptor(UnboundColumnInfo info)
        {
            return new TreeListUnboundPropertyDescriptorEx(Controller, info);
        }
    }



    public class TreeListUnboundPropertyDescriptorEx : TreeListUnboundPropertyDescriptor
    {
        protected internal TreeListUnboundPropertyDescriptorEx(TreeListDataControllerBase controller, UnboundColumnInfo unboundInfo)
            : base(controller, unboundInfo)
        { }
        /// <summary>
        /// Only the evaluator is consulted. When it is missing or returns null, the result is
        /// UnboundErrorObject.Value, never null. The component must be a TreeListNodeBase, or the
        /// cast throws.
        /// </summary>
        public override object GetValue(object component)
        {
            object result = null;
            var treeListNodeBase = (TreeListNodeBase)component;
            if (Evaluator != null)
                result = GetEvaluatorValue(treeListNodeBase);
            return result ?? UnboundErrorObject.Value;
        }
    }

    public class TreeListNodesInfoEx : TreeListScrollNodesInfo
    {
        private readonly Dictionary<int, TreeListNodeBase> _nodesById = new();

        public TreeListNodesInfoEx(TreeListDataController controller, bool allNodes = false)
            : base(controller, allNodes) { }

        /// <summary>
        /// The base cache is built first, then the dictionary is cleared and refilled from every
        /// node the iterator yields. If two nodes share an id, the later one wins.
        /// </summary>
        protected override void OnCacheCreated()
        {
            base.OnCacheCreated();

            _nodesById.Clear();
            foreach (TreeListNode node in new TreeListNodeIterator((TreeListNodeCollection)Controller.Nodes, false))
                _nodesById[node.Id] = node;
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public TreeListNodeBase LookupNodeById(int nodeId)
            => _nodesById.GetValueOrDefault(nodeId);
    }
}
