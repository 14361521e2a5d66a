/*
 * The handler signature for events that carry a RowCheckedEventArgs and their sender.
 */
namespace DG.Controls.CustomLists
{
    public delegate void RowCheckedEventHandler(object sender, RowCheckedEventArgs e);
}
