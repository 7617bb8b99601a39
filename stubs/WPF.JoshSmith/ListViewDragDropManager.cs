// Stand-in for WPF.JoshSmith's ListViewDragDropManager, which no package registry serves: lets the
// user reorder a ListView's rows by drag and drop.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WPF.JoshSmith.ServiceProviders.UI
{
    /// <summary>
    /// A row of the list view dragged onto another row moves to that row's place in the list
    /// view's ItemsSource, which must be an IList of ItemType. Drops of other data are left to the
    /// list view's own handlers.
    /// </summary>
    /// <typeparam name="ItemType">The type of the list's items.</typeparam>
    public class ListViewDragDropManager<ItemType> where ItemType : class
    {
        private readonly ListView _listView;
        private Point _dragStart;
        private ItemType _draggedItem;

        public ListViewDragDropManager(ListView listView)
        {
            _listView = listView;
            _listView.AllowDrop = true;
            _listView.PreviewMouseLeftButtonDown += (sender, e) =>
            {
                _dragStart = e.GetPosition(_listView);
                _draggedItem = itemAt(e.OriginalSource);
            };
            _listView.PreviewMouseMove += (sender, e) =>
            {
                Vector moved = e.GetPosition(_listView) - _dragStart;
                if (_draggedItem == null || e.LeftButton != MouseButtonState.Pressed
                    || (System.Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && System.Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance))
                    return;
                ItemType item = _draggedItem;
                _draggedItem = null;
                DragDrop.DoDragDrop(_listView, new DataObject(typeof(ItemType), item), DragDropEffects.Move);
            };
            _listView.Drop += (sender, e) =>
            {
                IList<ItemType> items = _listView.ItemsSource as IList<ItemType>;
                ItemType target = itemAt(e.OriginalSource);
                if (items == null || target == null || !e.Data.GetDataPresent(typeof(ItemType)))
                    return;
                ItemType item = (ItemType)e.Data.GetData(typeof(ItemType));
                int newIndex = items.IndexOf(target);
                items.Remove(item);
                items.Insert(newIndex, item);
                e.Handled = true;
            };
        }

        /// <summary>
        /// The item of the row that holds the given element, or null outside the rows.
        /// </summary>
        private ItemType itemAt(object element)
        {
            ListViewItem row = ItemsControl.ContainerFromElement(_listView, element as DependencyObject) as ListViewItem;
            return row == null ? null : _listView.ItemContainerGenerator.ItemFromContainer(row) as ItemType;
        }
    }
}
