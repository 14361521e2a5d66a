namespace DG.EA.UI
{
    /// <summary>A form with the extended interface (lookups helper, init parameters, open mode).</summary>
    public interface IFormEx
    {
        clsFormEXInterface Ex { get; }
    }

    /// <summary>A form that takes the navigation keys its lookups and calculators pass on.</summary>
    public interface INavKeyEvents
    {
        void NavKeyUp(object sender, System.Windows.Forms.KeyEventArgs e);
    }

    /// <summary>Kinds of forms that use the extended interface without a form ID of their own.</summary>
    public static class FormEx
    {
        public enum Styles
        {
            /// <summary>An add/edit dialog of one entity.</summary>
            EntityAddEdit = 1,
            /// <summary>A form that neither shows records nor adds them (a chooser).</summary>
            NoDataNoAdd = 2,
        }
    }
}
