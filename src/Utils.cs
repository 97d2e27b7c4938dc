using System.Windows;
using System.Windows.Media;

namespace iHHSApplication
{
    /// <summary>
    /// Walks up the visual tree from an element that raised an event.
    /// </summary>
    public static class VisualTreeDumper
    {
        /// <summary>
        /// obj itself when it is a Visual, else its nearest ancestor that is.
        /// </summary>
        public static DependencyObject FindClosestVisualAncestor(DependencyObject obj)
        {
            while (obj != null && !(obj is Visual))
            {
                obj = LogicalTreeHelper.GetParent(obj);
            }
            return obj;
        }
    }

    public static class Utils
    {
        /// <summary>
        /// The visual parent, or the logical one where there is none.
        /// </summary>
        public static DependencyObject GetParent(DependencyObject obj)
        {
            if (obj == null)
                return null;
            DependencyObject parent = (obj is Visual) ? VisualTreeHelper.GetParent(obj) : null;
            return parent ?? LogicalTreeHelper.GetParent(obj);
        }
    }
}
