/*
 * The handler signature for events that carry a RowCheckEventArgs and their sender.
 */
namespace DG.Controls.CustomLists
{
    public delegate void RowCheckEventHandler(object sender, RowCheckEventArgs e);
}
