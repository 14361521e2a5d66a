/*
 * Walks a control tree lazily, giving each control before anything inside it; each child
 * collection is walked by a new enumerator of its own, so the nesting depth sets the depth of the
 * recursion.
 */
namespace DG.Utils.UI
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>Every control of a collection and, depth first, every control inside them.</summary>
    public class NestedControlEnumerator : IEnumerable<Control>
    {
        private readonly Control.ControlCollection _colControls;

        public NestedControlEnumerator(Control.ControlCollection colControls)
        {
            _colControls = colControls;
        }

        public IEnumerator<Control> GetEnumerator()
        {
            foreach (Control c in _colControls)
            {
                // A caller that stops at a control has not yet been given any of the controls
                // inside it.
                yield return c;
                foreach (Control child in new NestedControlEnumerator(c.Controls))
                    yield return child;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
