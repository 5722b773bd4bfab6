/*
 * Offers a lazy search of the WPF visual tree for elements of one type; nothing is walked until
 * the result is enumerated.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace HybridMailApp.Helpers
{
    public static class UIHelper
    {
        /// <summary>
        /// Every descendant of type T in the visual tree, depth first.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            // Each child's subtree is searched before its next sibling, and a match's own
            // descendants are still searched, so nested matches are all returned.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                if (child is T)
                {
                    yield return (T)child;
                }

                foreach (T descendant in FindVisualChildren<T>(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
