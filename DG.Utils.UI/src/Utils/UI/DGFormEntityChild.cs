using System;
using System.Windows.Forms;
using static DG.Utils.Consts;

namespace DG.Utils.UI
{
    /// <summary>
    /// A parent form whose child dialogs edit items of its in-memory collections. The child raises its
    /// events to these handlers once NavHookUpHelper has joined them.
    /// </summary>
    public interface IDGFormEntityNavParent
    {
        void frmDGFormEntityNavParent_ChildObjectAdd(object sender, DGFormEntityChild.ChildObjectAddArgs args);
        void frmDGFormEntityNavParent_ChildObjectChanged(object sender, DGFormEntityChild.ChildObjectChangedArgs args);
        void frmDGFormEntityNavParent_SetNextChildIndex(object sender, DGFormEntityChild.SetNextChildIndexArgs args);
        void frmDGFormEntityNavParent_SetPreviousChildIndex(object sender, DGFormEntityChild.SetPreviousChildIndexArgs args);
        void frmDGFormEntityNavParent_SetCurrentChildIndex(object sender, DGFormEntityChild.SetCurrentChildIndexArgs args);
    }

    /// <summary>
    /// Entity dialog that edits one item of a parent's collection instead of a database record.
    /// ScreenValidateAndPost hands the edited object to the parent (added or changed); Ctrl+PageDown
    /// and Ctrl+PageUp post the item and move to the next or previous item in the parent's list.
    /// </summary>
    public class DGFormEntityChild : DGFormEntity
    {
        #region Event arguments

        public class ChildObjectAddArgs : EventArgs
        {
            public object oNewObj;
            /// <summary>Set by the parent: the index the new item got.</summary>
            public int Index = INDEX_INVALID;
            public ChildObjectAddArgs(object oNewObj) { this.oNewObj = oNewObj; }
        }

        public class ChildObjectChangedArgs : EventArgs
        {
            public object oChangedObj;
            public int Index;
            public ChildObjectChangedArgs(object oChangedObj, int iIndex) { this.oChangedObj = oChangedObj; Index = iIndex; }
        }

        public class SetNextChildIndexArgs : EventArgs
        {
            public int CurIndex;
            public int NextIndex = INDEX_INVALID;
            public int NavIndex;
            public int NavTotal;
            public SetNextChildIndexArgs(int iCurIndex) { CurIndex = iCurIndex; }
        }

        public class SetPreviousChildIndexArgs : EventArgs
        {
            public int CurIndex;
            public int PrevIndex = INDEX_INVALID;
            public int NavIndex;
            public int NavTotal;
            public SetPreviousChildIndexArgs(int iCurIndex) { CurIndex = iCurIndex; }
        }

        public class SetCurrentChildIndexArgs : EventArgs
        {
            public int CurIndex;
            public int NavIndex;
            public int NavTotal;
            public SetCurrentChildIndexArgs(int iCurIndex) { CurIndex = iCurIndex; }
        }

        public event EventHandler<ChildObjectAddArgs> ChildObjectAdd;
        public event EventHandler<ChildObjectChangedArgs> ChildObjectChanged;
        public event EventHandler<SetNextChildIndexArgs> SetNextChildIndex;
        public event EventHandler<SetPreviousChildIndexArgs> SetPreviousChildIndex;
        public event EventHandler<SetCurrentChildIndexArgs> SetCurrentChildIndex;

        #endregion

        /// <summary>Index of the edited item in the parent's collection; INDEX_INVALID for a new one.</summary>
        protected int _iDetailIndex = INDEX_INVALID;

        /// <summary>Position ("n of NavTotal") of the current item in the parent's list, 0-based.</summary>
        public int NavIndex { get; private set; }
        public int NavTotal { get; private set; }

        /// <summary>Joins this child's events to the parent's handlers.</summary>
        public void NavHookUpHelper(IDGFormEntityNavParent oParent)
        {
            ChildObjectAdd += oParent.frmDGFormEntityNavParent_ChildObjectAdd;
            ChildObjectChanged += oParent.frmDGFormEntityNavParent_ChildObjectChanged;
            SetNextChildIndex += oParent.frmDGFormEntityNavParent_SetNextChildIndex;
            SetPreviousChildIndex += oParent.frmDGFormEntityNavParent_SetPreviousChildIndex;
            SetCurrentChildIndex += oParent.frmDGFormEntityNavParent_SetCurrentChildIndex;
        }

        /// <summary>Copies the screen into the item and hands it back through oUpdatedObject.</summary>
        protected virtual bool ScreenToObject(out object oUpdatedObject)
        {
            oUpdatedObject = null;
            return ScreenToObject();
        }

        /// <summary>
        /// Validates the screen into the item and posts it to the parent: a new item is added (and
        /// keeps the index the parent gives it), an existing one is reported as changed.
        /// </summary>
        protected bool ScreenValidateAndPost()
        {
            object oObject;
            if (!ScreenToObject(out oObject))
            {
                return false;
            }
            if (_iDetailIndex == INDEX_INVALID)
            {
                ChildObjectAddArgs args = new ChildObjectAddArgs(oObject);
                ChildObjectAdd?.Invoke(this, args);
                _iDetailIndex = args.Index;
            }
            else
            {
                ChildObjectChanged?.Invoke(this, new ChildObjectChangedArgs(oObject, _iDetailIndex));
            }
            return true;
        }

        /// <summary>Posts the current item and shows the next one in the parent's list.</summary>
        public bool NavigateNext()
        {
            if (_iDetailIndex == INDEX_INVALID || !ScreenValidateAndPost())
            {
                return false;
            }
            SetNextChildIndexArgs args = new SetNextChildIndexArgs(_iDetailIndex);
            SetNextChildIndex?.Invoke(this, args);
            return MoveTo(args.NextIndex, args.NavIndex, args.NavTotal);
        }

        /// <summary>Posts the current item and shows the previous one in the parent's list.</summary>
        public bool NavigatePrevious()
        {
            if (_iDetailIndex == INDEX_INVALID || !ScreenValidateAndPost())
            {
                return false;
            }
            SetPreviousChildIndexArgs args = new SetPreviousChildIndexArgs(_iDetailIndex);
            SetPreviousChildIndex?.Invoke(this, args);
            return MoveTo(args.PrevIndex, args.NavIndex, args.NavTotal);
        }

        private bool MoveTo(int iIndex, int iNavIndex, int iNavTotal)
        {
            if (iIndex == INDEX_INVALID)
            {
                return false;
            }
            _iDetailIndex = iIndex;
            NavIndex = iNavIndex;
            NavTotal = iNavTotal;
            ObjectLoad();
            ObjectToScreen();
            return true;
        }

        protected override void OnShown(EventArgs e)
        {
            if (_iDetailIndex != INDEX_INVALID)
            {
                SetCurrentChildIndexArgs args = new SetCurrentChildIndexArgs(_iDetailIndex);
                SetCurrentChildIndex?.Invoke(this, args);
                NavIndex = args.NavIndex;
                NavTotal = args.NavTotal;
            }
            base.OnShown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            try
            {
                if (e.Control && e.KeyCode == Keys.PageDown)
                {
                    NavigateNext();
                }
                else if (e.Control && e.KeyCode == Keys.PageUp)
                {
                    NavigatePrevious();
                }
            }
            catch (Exception ex)
            {
                ErrMod.DisplayError(ex);
            }
            base.OnKeyUp(e);
        }
    }
}
