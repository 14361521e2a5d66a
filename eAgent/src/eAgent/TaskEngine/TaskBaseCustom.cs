/*
 * Adds custom parameter editing to TaskBase. Subclasses render their own HTML and script for a
 * parameter and read its posted value back, while the default rules here decide dependencies and
 * whether a parameter counts as configured.
 */
using System.Net.Mail;
using System.Text;
using System.Collections.Specialized;

namespace eAgent.TaskEngine
{
    public abstract class TaskBaseCustom :
        TaskBase,
        ITaskCustomize
    {
        #region Constructors
        protected TaskBaseCustom() : base()
        {
        }
        #endregion
        #region ITaskCustomize
        public abstract int RenderCustomParam(CoVWTask task, CoVWTaskDetail param, IParamHelper helper, HtmlUtils.HTMLFragment fragHTML, StringBuilder sbScript);
        public abstract void CaptureCustomParam(CoVWTask task, CoVWTaskDetail param, IParamHelper helper, NameValueCollection Form);
        #endregion
        #region ITaskCustomize
        public virtual bool CustomParamDepends(CoVWTaskDetail param, CoVWTaskDetail childParam)
        {
            // A child parameter depends on param when its DependsOnParamID equals param's ParamID.
            return childParam.DependsOnParamID == param.ParamID;
        }
        public virtual bool CustomParamDependentValueCheck(CoVWTaskDetail param, CoVWTaskDetail childParam)
        {
            return childParam.DependentValueCheck(param);
        }
        public virtual bool IsCustomParamConfigured(CoVWTaskDetail param)
        {
            // A parameter counts as configured once its string value is non-empty; null and empty
            // both mean not configured.
            return !string.IsNullOrEmpty(param.ParamValueString);
        }
        #endregion
    }
}
