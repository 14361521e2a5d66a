using DG.Controls;

namespace DG.Controls
{
   public class DGNumericUpDown : System.Windows.Forms.NumericUpDown
   {
      #region Public Properties ////////////////////////////////
      /// <summary>
      /// Gets/Sets the Maximum allowed character length
      /// </summary>
      public int Length
      {
         get
         {
            // Uses the child at Controls[1] as a TextBoxBase. Its MaxLength limits typed
            // characters.
            return ((System.Windows.Forms.TextBoxBase)this.Controls[1]).MaxLength;
         }
         set
         {
            ((System.Windows.Forms.TextBoxBase)this.Controls[1]).MaxLength = value;
         }
      }
      #endregion

      /// <summary>
      /// Catch lost focus to see if it is empty
      /// </summary>
      /// <param name="e"></param>
      protected override void OnLostFocus(System.EventArgs e)
      {
         base.OnLostFocus(e);
         // blank text: reset the value to its minimum
         //     Set the text to the minimum
         if (this.Text == "")
         {
            // Value is set first, then the blank text is replaced, e.g. Minimum 0 shows "0".
            this.Value = this.Minimum;
            this.Text = this.Minimum.ToString();
         }
      }

      /// <summary>
      /// Catch enter to select all the text
      /// </summary>
      /// <param name="e"></param>
      protected override void OnEnter(System.EventArgs e)
      {
         // Selects from position 0 over Length characters, so all typed text gets highlighted.
         base.OnEnter(e);
         // grabbing "Length" uses the max length we set
         this.Select(0, Length);
      }
   }
}
