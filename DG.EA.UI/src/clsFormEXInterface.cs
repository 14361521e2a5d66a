using DG.DB.Utils;
using static DG.Utils.Consts;

namespace DG.EA.UI
{
    /// <summary>
    /// The extended interface of a form: its form ID, open mode and interface object mode, the
    /// parameters the calling form passes in (InitParams) and the helper of its lookups.
    /// </summary>
    public class clsFormEXInterface
    {
        private const string ME_NAME = "clsFormEXInterface";

        private int _lFormID = Basic.IDNull;
        private FormEx.Styles _enmStyle = FormEx.Styles.EntityAddEdit;
        private clsFormInitParams _oInitParams;
        private CoLookupsHelper _oLookupsHelper;

        public DialogOpenMode OpenMode = DialogOpenMode.None;
        public int InterfaceObjectMode;

        /// <summary>Sets the form ID (the ID the form factory knows the form by).</summary>
        public void Init(int lFormID)
        {
            _lFormID = lFormID;
        }

        /// <summary>For forms that have no form ID, only a style.</summary>
        public void Init(FormEx.Styles enmStyle)
        {
            _lFormID = Basic.IDNull;
            _enmStyle = enmStyle;
        }

        public int FormID
        {
            get { return _lFormID; }
        }

        public FormEx.Styles Style
        {
            get { return _enmStyle; }
        }

        /// <summary>Parameters passed in by the form that opened this one.</summary>
        public clsFormInitParams InitParams
        {
            get
            {
                if (_oInitParams == null)
                {
                    _oInitParams = new clsFormInitParams();
                    _oInitParams.Init(null);
                }
                return _oInitParams;
            }
        }

        public CoLookupsHelper LookupsHelper
        {
            get
            {
                if (_oLookupsHelper == null)
                {
                    _oLookupsHelper = new CoLookupsHelper();
                }
                return _oLookupsHelper;
            }
        }

        /// <summary>Readies the interface for the next use of a reused form.</summary>
        public void ResetState(int iInterfaceObjectMode)
        {
            InterfaceObjectMode = iInterfaceObjectMode;
            OpenMode = DialogOpenMode.None;
            if (_oInitParams != null)
            {
                _oInitParams.Clear();
            }
            if (_oLookupsHelper != null)
            {
                _oLookupsHelper.ResetState();
            }
        }

        /// <summary>Releases the parameters and the lookups helper (when the form ends).</summary>
        public void Clear()
        {
            if (_oLookupsHelper != null)
            {
                _oLookupsHelper.Dispose();
                _oLookupsHelper = null;
            }
            if (_oInitParams != null)
            {
                _oInitParams.Clear();
                _oInitParams = null;
            }
        }
    }
}
