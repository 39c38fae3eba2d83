/*
 * Keeps a DataGrid's selected row in view: each selection change that leaves an item selected
 * queues a layout pass and a scroll to that item on the grid's dispatcher, and detaching unhooks
 * the handler.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace CefSharp.Wpf.Example.Behaviors
{
    public class DataGridScrollIntoViewBehavior : Behavior<DataGrid>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;
        }

        private void AssociatedObject_SelectionChanged(object sender,
            SelectionChangedEventArgs e)
        {
            if (sender is DataGrid)
            {
                var grid = sender as DataGrid;
                if (grid.SelectedItem != null)
                {
                    // The scroll is queued rather than run inline, so it runs after this handler
                    // returns, and UpdateLayout first makes sure row positions are current.
                    grid.Dispatcher.InvokeAsync(() =>
                    {
                        grid.UpdateLayout();
                        grid.ScrollIntoView(grid.SelectedItem);
                    });
                }
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;
        }
    }
}
