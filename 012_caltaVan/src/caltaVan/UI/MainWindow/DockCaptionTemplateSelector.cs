/*
 * Chooses a caption template by where the caption sits. Inside an element whose type name contains
 * "TabCaption", or when ForceTabTemplate is set, it uses TabCaptionTemplate. Otherwise it uses
 * CaptionTemplate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace caltaVan.UI.MainWindow
{
    public sealed class DockCaptionTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CaptionTemplate { get; set; }

        public DataTemplate TabCaptionTemplate { get; set; }
        public bool ForceTabTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // When TabCaptionTemplate is unset, tab captions fall back to CaptionTemplate.
            return (ForceTabTemplate || IsInsideTabCaption(container))
                ? (TabCaptionTemplate ?? CaptionTemplate)
                : CaptionTemplate;
        }

        /// <summary>
        /// The test matches type names by ordinal substring, so any ancestor type with "TabCaption"
        /// in its name counts.
        /// </summary>
        private static bool IsInsideTabCaption(DependencyObject node)
        {
            while (node != null)
            {
                if (node.GetType().Name.Contains("TabCaption", StringComparison.Ordinal))
                {
                    return true;
                }

                // Visual parents are followed where possible. Non-visual nodes fall back to the
                // logical tree, so the walk keeps going through content elements.
                node = node is Visual ? VisualTreeHelper.GetParent(node) : LogicalTreeHelper.GetParent(node);
            }
            return false;
        }
    }
}
