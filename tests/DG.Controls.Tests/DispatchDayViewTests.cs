/*
 * Drives a dispatch day view placed in a real form. Each test shows the form, sets the date, adds
 * technician rows and call bars, sets the scroll bars and pumps messages so the view paints. It
 * then raises mouse events itself and checks which call lies under the pointer, which colours were
 * drawn, or which reassign event fired. Every pointer position is worked out from the layout
 * figures in the class comment, so a change to row height, heading, border, names column or tick
 * width breaks these tests.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DG.Controls.Tests
{
    /// <summary>The dispatch day view painted on a form and worked with the pointer.</summary>
    public class DispatchDayViewTests
    {
        // Rows are 24 pixels below a 24 pixel heading, inside a 2 pixel border; the time area starts
        // after the 250 pixel names column and a tick of 15 minutes is 10 pixels wide.
        private const int TIMES_LEFT = 252;

        /// <summary>
        /// Example: shown row 0 gives 2 + 24 + 12 = 38, and row 1 gives 62.
        /// </summary>
        private static int RowMiddle(int iShownRow)
        {
            return 2 + 24 * (iShownRow + 1) + 12;
        }

        /// <summary>Raises the pointer events a user's mouse raises.</summary>
        private class DayView : DGDispatchDayView
        {
            /// <summary>
            /// Calls the protected handler directly instead of going through window messages; the
            /// button is None for hovering and Left while dragging.
            /// </summary>
            public void Move(int x, int y, MouseButtons btn = MouseButtons.None)
            {
                this.OnMouseMove(new MouseEventArgs(btn, 0, x, y, 0));
            }

            public void Down(int x, int y)
            {
                this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }

            public void Up(int x, int y)
            {
                this.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }
        }

        private static DayView Shown(int iWidth, int iHeight, DateTime dtDate)
        {
            // Away from the screen's corner, so screen and client points differ.
            Form frm = new Form { Width = iWidth, Height = iHeight, StartPosition = FormStartPosition.Manual, Left = 300, Top = 200 };
            DayView dv = new DayView { Dock = DockStyle.Fill };
            frm.Controls.Add(dv);
            frm.Show();
            // Pumping messages here lets the form and the docked view take on their size before
            // the date is set.
            Application.DoEvents();
            dv.SetDate(dtDate);
            return dv;
        }

        /// <summary>
        /// A negative argument leaves that scroll bar as it is; the horizontal value is used as
        /// minutes into the day and the vertical one as pixels.
        /// </summary>
        private static void Paint(DayView dv, int iScrollMinutes, int iScrollPixels)
        {
            if (iScrollMinutes >= 0)
                ((ScrollBar)dv.Controls["hsc"]).Value = iScrollMinutes;
            if (iScrollPixels >= 0)
                ((ScrollBar)dv.Controls["vsc"]).Value = iScrollPixels;
            // Invalidating and pumping messages forces a paint, and the tests only probe the view
            // after one.
            dv.Invalidate();
            Application.DoEvents();
        }

        [Fact]
        public void A_day_view_wide_enough_for_the_whole_day_shows_it_from_midnight()
        {
            // At 1400 pixels the time area is wider than a whole day of 96 ticks × 10 = 960
            // pixels, so midnight sits at TIMES_LEFT.
            DayView dv = Shown(1400, 300, new DateTime(2024, 3, 14));
            dv.Add(1, "Tech One", 1);
            dv.AddSubItem(0, new DateTime(2024, 3, 14, 9, 0, 0), new DateTime(2024, 3, 14, 10, 0, 0), "PM call", 1, 5001, 1);
            Paint(dv, -1, -1);

            // 9:00 is 36 ticks after midnight, so x = 252 + 360 + 5 falls inside the bar.
            dv.Move(TIMES_LEFT + 36 * 10 + 5, RowMiddle(0));
            Assert.Equal(5001, dv.GetSelectedCallID());
            dv.FindForm().Close();
        }

        [Fact]
        public void A_call_past_midnight_begun_before_the_scrolled_view_is_drawn_from_the_left_edge_above_the_next_rows()
        {
            DayView dv = Shown(700, 300, new DateTime(2024, 3, 14));
            dv.Add(1, "Tech One", 1);
            dv.Add(2, "Tech Two", 2);
            dv.AddSubItem(0, new DateTime(2024, 3, 14, 21, 0, 0), new DateTime(2024, 3, 15, 1, 0, 0), "Night call", 3, 5001, 1);
            dv.AddSubItem(1, new DateTime(2024, 3, 14, 22, 30, 0), new DateTime(2024, 3, 14, 23, 30, 0), "Late call", 3, 5002, 2);
            // Scrolled to 22:00, so the night call started an hour before the first shown minute.
            Paint(dv, 22 * 60, -1);

            // Five pixels into the first tick of row 0 must hit the call begun at 21:00, drawn
            // from the left edge.
            dv.Move(TIMES_LEFT + 5, RowMiddle(0));
            Assert.Equal(5001, dv.GetSelectedCallID());
            // 22:30 is 2 ticks after 22:00; row 1 must report its own call, not the night call
            // drawn above it.
            dv.Move(TIMES_LEFT + 2 * 10 + 5, RowMiddle(1));
            Assert.Equal(5002, dv.GetSelectedCallID());
            dv.FindForm().Close();
        }

        [Fact]
        public void A_call_past_midnight_on_the_last_day_of_a_month_is_drawn()
        {
            DayView dv = Shown(700, 300, new DateTime(2024, 1, 31));
            dv.Add(1, "Tech One", 1);
            // The call ends on the first of the next month, a smaller day number than the day it
            // started.
            dv.AddSubItem(0, new DateTime(2024, 1, 31, 22, 30, 0), new DateTime(2024, 2, 1, 0, 30, 0), "Night call", 3, 5001, 1);
            Paint(dv, 22 * 60, -1);

            dv.Move(TIMES_LEFT + 2 * 10 + 5, RowMiddle(0));
            Assert.Equal(5001, dv.GetSelectedCallID());
            dv.FindForm().Close();
        }

        [Fact]
        public void A_scheduled_assistant_is_hatched_light_blue_and_a_dispatched_assistant_green()
        {
            DayView dv = Shown(700, 300, new DateTime(2024, 3, 14));
            dv.Add(1, "Tech One", 1);
            dv.Add(2, "Tech Two", 2);
            dv.AddSubItem(0, new DateTime(2024, 3, 14, 9, 0, 0), new DateTime(2024, 3, 14, 10, 0, 0), "Scheduled assist", 5, 5001, 1);
            dv.AddSubItem(1, new DateTime(2024, 3, 14, 9, 0, 0), new DateTime(2024, 3, 14, 10, 0, 0), "Dispatched assist", 4, 5002, 2);
            // 9:00 lies 4 ticks after the scrolled start of 8:00.
            Paint(dv, 8 * 60, -1);

            using (Bitmap bmp = new Bitmap(dv.Width, dv.Height))
            {
                dv.DrawToBitmap(bmp, new Rectangle(0, 0, dv.Width, dv.Height));
                // The pixels inside each bar, 9:00 being 4 ticks after 8:00. The hatch lines are smoothed, so their
                // colours are told apart by hue: light blue (175, 214, 255) or green (61, 235, 73).
                Func<int, Color[]> bar = iRow => Enumerable.Range(TIMES_LEFT + 4 * 10 + 3, 34)
                    .SelectMany(x => Enumerable.Range(RowMiddle(iRow) - 4, 8).Select(y => bmp.GetPixel(x, y))).ToArray();
                // The sample light blue (175, 214, 255) passes this test and fails the green one,
                // while green (61, 235, 73) passes only the green test.
                Predicate<Color> lightBlue = c => c.B > c.G && c.B > 150;
                Predicate<Color> green = c => c.G > c.B + 60;
                Assert.Contains(bar(0), lightBlue);
                Assert.DoesNotContain(bar(0), green);
                Assert.Contains(bar(1), green);
                Assert.DoesNotContain(bar(1), lightBlue);
            }
            dv.FindForm().Close();
        }

        [Fact]
        public void After_scrolling_down_a_row_the_pointer_finds_the_row_shown_under_it()
        {
            // A height of 150 leaves room for only a few of the six rows, so the vertical scroll
            // bar has a range to move through.
            DayView dv = Shown(700, 150, new DateTime(2024, 3, 14));
            for (int i = 0; i < 6; i++)
            {
                dv.Add(i, "Tech " + i, i);
                dv.AddSubItem(i, new DateTime(2024, 3, 14, 9, 0, 0), new DateTime(2024, 3, 14, 10, 0, 0), "Call " + i, 3, 5000 + i, i);
            }
            Paint(dv, 8 * 60, 0);
            // Scrolling 24 pixels moves the view by one row, so shown row 0 is row 1, whose call
            // ID is 5001.
            Paint(dv, -1, 24);

            dv.Move(TIMES_LEFT + 4 * 10 + 5, RowMiddle(0));
            Assert.Equal(5001, dv.GetSelectedCallID());
            dv.FindForm().Close();
        }

        [Fact]
        public void A_call_pressed_and_released_without_moving_is_not_reassigned()
        {
            DayView dv = Shown(700, 300, new DateTime(2024, 3, 14));
            dv.Add(7, "Tech Seven", 7);
            // 9:40 falls 10 minutes, one pixel short of a full tick, into the tick that starts at
            // 9:30.
            dv.AddSubItem(0, new DateTime(2024, 3, 14, 9, 40, 0), new DateTime(2024, 3, 14, 10, 40, 0), "PM call", 1, 5001, 7);
            Paint(dv, 8 * 60, -1);
            DGDispatchDayView.CallTechAndTimeEventArgs args = null;
            dv.ReassignCallTechAndTime += (s, a) => args = a;

            // The press puts the pointer on the bar's top left corner (9:30 is 6 ticks after 8:00),
            // where it is released.
            dv.Move(TIMES_LEFT + 6 * 10 + 5, RowMiddle(0));
            dv.Down(TIMES_LEFT + 6 * 10 + 5, RowMiddle(0));
            dv.Up(TIMES_LEFT + 6 * 10, RowMiddle(0) - 6);

            // The call keeps its technician and its start tick, so no reassignment should be
            // raised.
            Assert.Null(args);
            dv.FindForm().Close();
        }

        [Fact]
        public void A_scheduled_assistant_dragged_to_another_row_is_reassigned_from_its_own_technician()
        {
            DayView dv = Shown(700, 300, new DateTime(2024, 3, 14));
            dv.Add(7, "Tech Seven", 7);
            dv.Add(8, "Tech Eight", 8);
            dv.AddSubItem(0, new DateTime(2024, 3, 14, 9, 0, 0), new DateTime(2024, 3, 14, 10, 0, 0), "Assist", 5, 5001, 7);
            Paint(dv, 8 * 60, -1);
            DGDispatchDayView.ReassignScheduledAssistantEventArgs args = null;
            dv.ReassignScheduledAssistant += (s, a) => args = a;

            int x = TIMES_LEFT + 4 * 10 + 5;
            dv.Move(x, RowMiddle(0));
            dv.Down(x, RowMiddle(0));
            // Holding Left while moving into row 1 drags the bar to Tech Eight's row.
            dv.Move(x, RowMiddle(1), MouseButtons.Left);
            dv.Up(x, RowMiddle(1));

            Assert.NotNull(args);
            Assert.Equal(5001, args.CallID);
            // The old ID comes from the technician given with the call, and the new one from the
            // row it was dropped on.
            Assert.Equal(7, args.OldTechID);
            Assert.Equal(8, args.NewTechID);
            dv.FindForm().Close();
        }
    }
}
