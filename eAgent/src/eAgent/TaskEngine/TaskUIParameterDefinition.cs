/*
 * Describes one task parameter for the task setup UI: its type, identity, tab and group placement,
 * display order, indentation, and dependency on another parameter. ToString builds a string sort
 * key. The dependency members read DependencyType to decide whether the dependency is a boolean,
 * an inverted boolean, or a match against the other parameter's string value.
 */
using System;
using DG.DB;
using DG.Resources;
using DG.Utils;
using DG.Environment;
using TaskUtils;

namespace eAgent.TaskEngine {
    #region (Implementation) TaskUIParameterDefinition: Base implementation for cross project extensibility
    public class TaskUIParameterDefinition {
        public TaskUIParamTypes Type;
        public int ParamID;
        public string ParamName;
        public string DisplayKey;
        public string TabGroup;
        public string Group;

        //Display stuff
        public double Ordinal;
        public int Indentation;

        //Control relational stuff
        public int DependsOnParamID;
        public string DependencyType;
        public bool Required;

        protected string Value;

        //Misc
        public string tag;

        /// <summary>
        /// The key concatenates the tab group, the group, Ordinal times 100 padded to five digits,
        /// and ParamID padded to three. For example, Ordinal 1.5 and ParamID 7 give "00150007"
        /// after the group text.
        /// </summary>
        public override string ToString() {
            //Should sort properly as string
            return TabGroup + Group + DG.Utils.StringUtils.PadLeft((Ordinal * 100).ToString(), 5, "0") + DG.Utils.StringUtils.PadLeft(ParamID.ToString(), 3, "0");
        }

        #region Dependency checks
        //For general control
        public bool DependencyIsSimple {
            get {
                // A dependency is simple only when it points at a parameter and its code is "1"
                // (boolean) or "2" (inverse boolean); any other code is a value match.
                if (DependsOnParamID > 0) {
                    if (DependencyType.Trim() == "1" || DependencyType.Trim() == "2") {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool DependencyIsInverse {
            get {
                return (DependencyType.Trim() == "2");
            }
        }

        public bool DependentValueCheck(CoVWTaskDetail DependsOnParam) {                        
            if (DependencyType.Trim() == "1") {
                //Boolean    
                return DependsOnParam.ParamValueBool;
            } else if (DependencyType.Trim() == "2") {
                //InverseBoolean
                return (!DependsOnParam.ParamValueBool);
            } else {
                // Any other code counts as met when the value equals DependencyType exactly,
                // without trimming; for example, a DependencyType of "Daily" is met only by
                // "Daily".
                return (DependsOnParam.ParamValueString == DependencyType);
            }
        }
        #endregion Dependency checks
    }
    #endregion (Implementation) TaskUIParameterDefinition: Base implementation for cross project extensibility
}
