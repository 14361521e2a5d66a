/*
 * Forwards key-up events from a calculator control to its owning form, but only when that form
 * implements INavKeyEvents. Init stores the form and records once whether it implements the
 * interface. It then assigns the control, and the property setter moves the KeyUp subscription to
 * it. Dispose clears both references, which also unhooks the handler.
 */
using System.Windows.Forms;
using DG.Controls;
using DG.EA.UI;
using DG.Utils;
using DG.Utils.UI;

namespace DG.EA.UI
{
    public class CoCalcHelper : System.IDisposable
    {
        private const string ME_NAME = "CoCalcHelper";

        private DGCalc _m_calcControl;
        private DGFormBase _MyForm;
        private bool _bIsIDGForm;

        /// <summary>
        /// The setter keeps a single KeyUp subscription. It detaches from the old control before
        /// attaching to the new one, and does nothing when the same instance is assigned again, so
        /// repeated Init calls with the same control do not double the handler.
        /// </summary>
        private DGCalc _calcControl
        {
            get { return _m_calcControl; }
            set
            {
                if (!ReferenceEquals(_m_calcControl, value))
                {
                    if (_m_calcControl != null)
                    {
                        _m_calcControl.KeyUp -= _calcControl_KeyUp;
                    }
                    _m_calcControl = value;
                    if (_m_calcControl != null)
                    {
                        _m_calcControl.KeyUp += _calcControl_KeyUp;
                    }
                }
            }
        }

        #region " IDisposable Support "

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        // IDisposable
        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                // Assigning null through the property rather than the field removes the KeyUp
                // handler from the control.
                _calcControl = null;
                _MyForm = null;
            }
        }
        #endregion

        public void Init(DGFormBase MyForm, DGCalc calcControl)
        {
            _MyForm = MyForm;
            _bIsIDGForm = (_MyForm is INavKeyEvents);
            _calcControl = calcControl;
        }

        private void _calcControl_KeyUp(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (_bIsIDGForm)
            {
                ((INavKeyEvents) _MyForm).NavKeyUp(sender, e);
            }
        }
    }
}
