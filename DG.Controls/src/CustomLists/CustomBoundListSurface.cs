using System.Windows.Forms;

namespace DG.Controls.CustomLists
{
    /// <summary>
    /// Stands on a designed form where a CustomBoundList&lt;T&gt; (a generic control the designer cannot
    /// place) goes: InitCustomBoundListToSurface puts that list on the surface, filling it, with the
    /// surface's list settings.
    /// </summary>
    public class CustomBoundListSurface : CustomList
    {
        public void InitCustomBoundListToSurface(CustomList lst)
        {
            lst.MultiSelect = MultiSelect;
            lst.SortKey = SortKey;
            lst.Dock = DockStyle.Fill;
            lst.TabIndex = TabIndex;
            Controls.Add(lst);
        }
    }
}
