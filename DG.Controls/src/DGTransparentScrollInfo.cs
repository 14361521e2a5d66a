/*
 * A transparent panel that shows lines of text stacked upward from its bottom edge, with the most
 * recently added line lowest. Added text is split at line breaks and long lines are wrapped at
 * spaces to fit the client width. Ctrl+C copies all stored lines, and a click gives the panel
 * focus only when WantFocus is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DG.Controls
{
   public class DGTransparentScrollInfo : DGPanel
    {
       private List<string> _lstItems = new List<string>();
       private bool _bDrawBackground = false;
       private bool _bWantFocus = false;

       public void ClearItems()
       {
           _lstItems.Clear();
           this.Invalidate();
       }

       public void AddItem(string sItem)
       {
           // Carriage returns are dropped and the text is split at line feeds, so each input line
           // is measured and wrapped on its own.
           foreach (string originalItem in sItem.Replace("\r", "").Split('\n'))
           {
               string item = originalItem;

               if (TextRenderer.MeasureText(item, this.Font).Width > this.ClientRectangle.Width)
               {
                   // Words are cut off the end of the line one at a time, each keeping its leading
                   // space, and prepended to the top stacked piece until the rest fits. When that
                   // piece itself grows too wide, a fresh empty piece is started. With room for
                   // two words, aa bb cc dd keeps aa bb and stacks " cc dd"; if no space is left,
                   // the remaining text is kept even though it is too wide.
                   Stack<string> lines = new Stack<string>();
                   lines.Push("");
                   int space = item.LastIndexOf(' ');
                   while (space > -1 && TextRenderer.MeasureText(item, this.Font).Width > this.ClientRectangle.Width)
                   {
                       lines.Push(item.Substring(space) + lines.Pop());
                       item = item.Substring(0, space);
                       space = item.LastIndexOf(' ');
                       if (TextRenderer.MeasureText(lines.Peek(), this.Font).Width > this.ClientRectangle.Width)
                       {
                           lines.Push(""); // no spaces were found for breaks. Push empty and hope a space is found next loop
                       }
                   }

                   _lstItems.Add(item);

                   // Popping returns the wrapped pieces in reading order, since the piece pushed
                   // last came from nearest the start of the line.
                   while (lines.Count > 0)
                   {
                       _lstItems.Add(lines.Pop());
                   }
               }
               else // just add the item
               {
                   _lstItems.Add(item);
               }
           }

           this.Invalidate();
       }

       /// <summary>
       /// WS_EX_TRANSPARENT lets windows underneath paint first. With background painting skipped,
       /// the text appears over them.
       /// </summary>
       protected override CreateParams CreateParams
       {
           get
           {
               CreateParams cp = base.CreateParams;
               cp.ExStyle |= 0x20; // transparent
               return cp;
           }
       }

       protected override void OnPaintBackground(PaintEventArgs e)
       {
           // do not paint background, let the smoke through
       }

       /// <summary>
       /// Draws from the last item upward, one font height per line, starting one line above the
       /// bottom. With height 100 and font height 15 the last line sits at 85, the one before at
       /// 70, and so on. The loop stops once the next Y falls below minus one font height, since
       /// further lines could not be seen.
       /// </summary>
       protected override void OnPaint(PaintEventArgs e)
       {
           int ptAdjY = this.Height - this.Font.Height;

           if (_bDrawBackground)
           {
               e.Graphics.Clear(this.BackColor);
           }

           for (int J = _lstItems.Count - 1; J >= 0; J--)
           {
               TextRenderer.DrawText(e.Graphics, _lstItems[J], this.Font, new Point(this.Padding.Left, ptAdjY), this.ForeColor);

               ptAdjY -= Font.Height;
               if (ptAdjY < -Font.Height)
               {
                   break;
               }
           }
       }

       [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
       public bool DrawBackground
       {
           get
           {
               return _bDrawBackground;
           }
           set
           {
               _bDrawBackground = value;
           }
       }

       [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
       public bool WantFocus
       {
           get
           {
               return _bWantFocus;
           }
           set
           {
               _bWantFocus = value;
           }
       }

       protected override void OnClick(EventArgs e)
       {
           if (_bWantFocus)
           {
               this.Focus();
           }

           base.OnClick(e);
       }

       protected override void OnKeyDown(KeyEventArgs e)
       {
           try
           {
               if (e.Control)
               {
                   switch (e.KeyCode)
                   {
                       case Keys.C:
                           // Joins the stored lines, including pieces produced by wrapping, with
                           // line feeds. Errors raised here, such as from the clipboard, are
                           // caught below and ignored.
                           string text = string.Join("\n", _lstItems.ToArray()); ;
                           if (!string.IsNullOrEmpty(text))
                           {
                               Clipboard.SetText(text);
                               e.Handled = true;
                           }

                           break;
                   }
               }
           }
           catch
           {

           }

           base.OnKeyDown(e);
       }
   }
}
