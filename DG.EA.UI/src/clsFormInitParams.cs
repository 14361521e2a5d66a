/*
 * Holds an ordered list of initialization parameters for a form, keyed by control name, together
 * with the form interface that supplied them. Callers fill it through the Add overloads, or copy
 * another instance's entries with AppendParams. They then read entries by index or read
 * RequireFlag. The backing list is created on first access, so Count is zero on a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using DG.DB;
using static DG.DB.Utils.Core;
using DG.Utils;
using DG.Utils.UI;

namespace DG.EA.UI
{
    [ProgId("clsFormInitParams_NET.clsFormInitParams")]
    public class clsFormInitParams
    {
        private const string ME_NAME = "clsFormInitParams";

        private clsFormEXInterface _oSourceFormExInterface;

        /// <summary>
        /// Takes over the other instance's source form and appends its entries by reference. It
        /// does not check for duplicate control names, unlike the named Add overload.
        /// </summary>
        public void AppendParams(clsFormInitParams otherParams)
        {
            _oSourceFormExInterface = otherParams._oSourceFormExInterface;
            for (int i = 0; i < otherParams._col.Count; i++)
            {
                _col.Add(otherParams._col[i]);
            }
        }

        public void Init(clsFormEXInterface oSourceFormEx)
        {
            _oSourceFormExInterface = oSourceFormEx;
        }

        public clsFormEXInterface SourceFormEx
        {
            get { return _oSourceFormExInterface; }
        }

        public void Clear()
        {
            // Also drops the source form, so the whole object is reset.
            _col.Clear();
            _oSourceFormExInterface=null;
        }

        public int Count
        {
            get { return _col.Count; }
        }

        private List<clsFormInitParam> _col
        {
            get
            {
                if (_m_col == null)
                {
                    _m_col = new List<clsFormInitParam>();
                }
                return _m_col;
            }
            set { _m_col = value; }
        }

        /// <summary>
        /// Returns the Value of the first entry whose ParamType equals RequireFlag, converted to
        /// int, or 0 when no such entry exists.
        /// </summary>
        public int RequireFlag
        {
            get
            {
                int functionReturnValue = 0;
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].ParamType == (int)CoLookupHelper.clsInitParam.cenumInitParamTypes.RequireFlag)
                    {
                        functionReturnValue = Convert.ToInt32(this[i].Value);
                        break;
                    }
                }

                return functionReturnValue;
            }
        }

        public void Add(string strControlName, int iControlType, int iType, object vValue, string strSourceControlName, int lFormID)
        {
            bool bAdd=false;

            // An existing entry with the same control name is overwritten in place rather than
            // duplicated, so entries added this way stay unique per name.
            clsFormInitParam objParam = _col.Find(p1 => p1.ControlName == strControlName);
            if (objParam == null)
            {
                objParam = new clsFormInitParam();
                bAdd = true;
            }
            objParam.ControlName = strControlName;
            objParam.ControlType = iControlType;
            objParam.ParamType = iType;
            objParam.Value = vValue;
            objParam.SourceControlName = strSourceControlName;
            objParam.FormID = lFormID;
            if (bAdd)
            {
                _col.Add(objParam);
            }
            objParam = null;
        }

        /// <summary>
        /// Appends the entry as is, even if one with the same control name already exists.
        /// </summary>
        public void Add(clsFormInitParam obj)
        {
            _col.Add(obj);
        }

        public void Add_DefaultValue_LookupType(string DestControlName, int lValue)
        {
            Add(DestControlName, 1,
                1, lValue, "", -1);
        }

        ~clsFormInitParams()
        {
            try
            {
                _oSourceFormExInterface = null;
            }
            catch (Exception ex)
            {
                ErrMod.DisplayError(ex);
                return;
            }
        }

        public clsFormInitParam this[int i]
        {
            get { return _col[i]; }
        }


        private List<clsFormInitParam> _m_col;
    }
}
