/*
 * Lets the user set the device clock from six buttons, one per date and time field, and also
 * offers a check that moves the clock up to the software build time. The constructor creates the
 * controls, SetDateTimeMenuInit lays them out and fills them from DateTime.Now, and each field
 * button opens a SimpleInput dialog whose result comes back through the shared
 * @var.SimpleInputInt. Month and year changes clamp the day to the month's length through
 * set_day_max and change_day_if_leap. The Enter button parses all six texts into a SYSTEMTIME,
 * applies it with SetLocalTime and closes the form with OK.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
    /// <summary>
    /// Date and time entry screen. Six buttons show the month, day, year, hour, minute and second
    /// as text. Enter parses that text back into a SYSTEMTIME and passes it to SetLocalTime.
    /// </summary>
    class SetDateTimeMenu : MeasForm
    {
        /// <summary>
        /// Passed by ref to the native SetLocalTime and SetSystemTime, so the field order and the
        /// 16-bit widths have to stay as they are. Moving or resizing a field shifts every value after it. DayOfWeek
        /// and Milliseconds are left at zero by every caller here.
        /// </summary>
        public struct SYSTEMTIME
        {
            public short Year;
            public short Month;
            public short DayOfWeek;
            public short Day;
            public short Hour;
            public short Minute;
            public short Second;
            public short Milliseconds;
        }
        /// <summary>
        /// Both functions come from coredll.dll, the Windows CE core library; SetSystemTime treats
        /// the value as UTC and SetLocalTime as local time, matching the UTC build-time path and
        /// the local Enter path.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool SetSystemTime(ref SYSTEMTIME st);
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool SetLocalTime(ref SYSTEMTIME st);

        Button MonthButton;
        Button DayButton;
        Button YearButton;
        Button HourButton;
        Button MinuteButton;
        Button SecondButton;
        Label DateLabel;
        Label TimeLabel;
        
        /// <summary>
        /// Creates the controls only; label sizes, every location and every button text are set
        /// later in SetDateTimeMenuInit, which has to run before a field button or Enter is
        /// clicked, because each handler parses the button texts with short.Parse.
        /// </summary>
        public SetDateTimeMenu()
        {
            // The six inherited function buttons are disabled, leaving Enter and the field buttons
            // as this screen's inputs.
            fb1.Enabled = false;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            
            // The inherited start/stop button is relabelled Enter and wired to
            // startstopButton_Click, which commits the clock change.
            startstopButton.Text = txt.GetText( txt.ENTERSTR );
            startstopButton.BackColor = Const.FBUTTONCOLOR;
            startstopButton.Click += new EventHandler(startstopButton_Click);

            DateLabel = new Label( );
            DateLabel.Name = "datelabel";
            DateLabel.ForeColor = Const.MENULABELCOLOR;
            DateLabel.Font = new Font("Tahoma", 14, FontStyle.Regular);
            DateLabel.TextAlign = ContentAlignment.TopCenter;
            this.Controls.Add( DateLabel );

            TimeLabel = new Label( );
            TimeLabel.Name = "timelabel";
            TimeLabel.ForeColor = Const.MENULABELCOLOR;
            TimeLabel.Font = new Font("Tahoma", 14, FontStyle.Regular);
            TimeLabel.TextAlign = ContentAlignment.TopCenter;
            this.Controls.Add( TimeLabel );

            //MM : #######################################
            MonthButton = new Button();
            // All six field buttons are 50 by 39; SetDateTimeMenuInit chains each row from these
            // widths plus a 5-pixel gap, so resizing one shifts the buttons to its right.
            MonthButton.Size = new Size( 50, 39 );
            MonthButton.Name = "month";
            MonthButton.BackColor = Const.FBUTTONCOLOR;
            MonthButton.Font = new Font("Tahoma", 14, FontStyle.Regular);
            MonthButton.Visible = true;
            MonthButton.Enabled = true;
            this.Controls.Add(MonthButton);
            MonthButton.Click += new System.EventHandler(this.MonthButton_Click);

            //DD : #######################################
            DayButton = new Button();
            DayButton.Size = new Size(50, 39);
            DayButton.Name = "day";
            DayButton.BackColor = Const.FBUTTONCOLOR;
            DayButton.Font = new Font("Tahoma", 14, FontStyle.Regular);
            DayButton.Visible = true;
            DayButton.Enabled = true;
            this.Controls.Add(DayButton);
            DayButton.Click += new System.EventHandler(this.DayButton_Click);

            //YYYY : #######################################
            YearButton = new Button();
            YearButton.Size = new Size(50, 39);
            YearButton.Name = "year";
            YearButton.BackColor = Const.FBUTTONCOLOR;
            YearButton.Font = new Font("Tahoma", 14, FontStyle.Regular);
            YearButton.Visible = true;
            YearButton.Enabled = true;
            this.Controls.Add(YearButton);
            YearButton.Click += new System.EventHandler(this.YearButton_Click);

            //HH : #######################################
            HourButton = new Button();
            HourButton.Size = new Size(50, 39);
            HourButton.Name = "month";
            HourButton.BackColor = Const.FBUTTONCOLOR;
            HourButton.Font = new Font("Tahoma", 14, FontStyle.Regular);
            HourButton.Visible = true;
            HourButton.Enabled = true;
            this.Controls.Add(HourButton);
            HourButton.Click += new System.EventHandler(this.HourButton_Click);

            //MM : #######################################
            MinuteButton = new Button();
            MinuteButton.Size = new Size(50, 39);
            MinuteButton.Name = "minute";
            MinuteButton.BackColor = Const.FBUTTONCOLOR;
            MinuteButton.Font = new Font("Tahoma", 14, FontStyle.Regular);
            MinuteButton.Visible = true;
            MinuteButton.Enabled = true;
            this.Controls.Add(MinuteButton);
            MinuteButton.Click += new System.EventHandler(this.MinuteButton_Click);

            //SS : #######################################
            SecondButton = new Button();
            SecondButton.Size = new Size(50, 39);
            SecondButton.Name = "second";
            SecondButton.BackColor = Const.FBUTTONCOLOR;
            SecondButton.Font = new Font("Tahoma", 14, FontStyle.Regular);
            SecondButton.Visible = true;
            SecondButton.Enabled = true;
            this.Controls.Add(SecondButton);
            SecondButton.Click += new System.EventHandler(this.SecondButton_Click);
        }
        /// <summary>
        /// Lays out the screen and loads the current time, so it belongs before the form is shown
        /// and leaves every button holding a parseable value.
        /// </summary>
        public void SetDateTimeMenuInit()
        {
            int  Y_LABELDATE = 96;
            int  Y_LABELTIME = 182;
            int  X_LABEL = 135;
            int buttonxoffset;
            SizeF[] sz = new SizeF[ 2 ];
            @var.measid = 12;

            HeadMenu.Text =  ( txt.GetText( txt.DATEANDTIMESTR ) ) ;
            HeadInit();

            DateLabel.Text = txt.GetText( txt.DATE1STR );
            sz[ 0 ] = GetTxtSize(DateLabel.Text, DateLabel.Font);
            DateLabel.Size = new Size( ((int) Math.Ceiling( sz[ 0 ].Width ) + 2 ),
                (int) Math.Ceiling( sz[ 0 ].Height ) );

            TimeLabel.Text = txt.GetText( txt.TIMESTR );
            sz[ 1 ] = GetTxtSize(TimeLabel.Text, TimeLabel.Font);
            TimeLabel.Size = new Size( ( (int)Math.Ceiling(sz[ 1 ].Width) + 2 ),
                (int)Math.Ceiling(sz[ 1 ].Height ) );

            // The buttons start 20 pixels past the wider of the two labels, measured from X_LABEL.
            // For example, label widths 60.4 and 48.9 give (int)60.4 = 60, so buttonxoffset = 60 +
            // 135 + 20 = 215, then Day at 215 + 50 + 5 = 270 and Year at 325.
            buttonxoffset = ( int ) sz[ 0 ].Width;
            if ( buttonxoffset < ( int ) sz[ 1 ].Width ) buttonxoffset = ( int ) sz[ 1 ].Width;
            buttonxoffset = buttonxoffset + X_LABEL + 20;

            // Labels sit 5 pixels below their row's button top, at Y 101 and 187.
            DateLabel.Location = new Point(X_LABEL, Y_LABELDATE + 5);
            TimeLabel.Location = new Point(X_LABEL, Y_LABELTIME + 5);

            MonthButton.Location = new Point(buttonxoffset, Y_LABELDATE);
            DayButton.Location = new Point(MonthButton.Location.X + MonthButton.Width + 5, Y_LABELDATE);
            YearButton.Location = new Point(DayButton.Location.X + DayButton.Width + 5, Y_LABELDATE);

            HourButton.Location = new Point(buttonxoffset, Y_LABELTIME);
            MinuteButton.Location = new Point(HourButton.Location.X + HourButton.Width + 5, Y_LABELTIME);
            SecondButton.Location = new Point(MinuteButton.Location.X + MinuteButton.Width + 5, Y_LABELTIME);

            // Seeds the buttons from the local clock: two zero-padded digits per field, four for
            // the year, and the hour in 24-hour form to match the 0 to 23 range used by
            // HourButton_Click.
            DateTime t =  DateTime.Now;
            MonthButton.Text = t.ToString("MM"); 
            DayButton.Text = t.ToString("dd");
            YearButton.Text = t.ToString("yyyy");
            HourButton.Text = t.ToString("HH");
            MinuteButton.Text = t.ToString("mm");
            SecondButton.Text = t.ToString("ss");
         
        }
        /// <summary>
        /// Reads all six button texts back into a SYSTEMTIME and applies it as local time. timer1
        /// is disposed before DialogResult is set, and setting DialogResult on a form shown with
        /// ShowDialog closes it with OK.
        /// </summary>
        private void startstopButton_Click(object sender, EventArgs e)
        {
            SYSTEMTIME st = new SYSTEMTIME();
            st.Year = short.Parse( YearButton.Text );
            st.Month = short.Parse( MonthButton.Text );
            st.Day = short.Parse( DayButton.Text );
            st.Hour = short.Parse( HourButton.Text );
            st.Minute = short.Parse( MinuteButton.Text );
            st.Second =short.Parse( SecondButton.Text );
            SetLocalTime(ref st);
            this.timer1.Dispose();
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Moves the clock forward to the time returned by getswversion(true), the build time in
        /// UTC, and only when the current UTC clock is earlier. A clock that is already later is left untouched.
        /// </summary>
        public void setdatetime_from_compiledate( ) 
        {
            // compile is expected in the same fixed form as now, a four-digit year, then two-digit
            // month, day, hour and minute at offsets 5, 8, 11 and 14 with separators between; with
            // equal width and zero padding, string order matches time order, so CompareTo below
            // zero means the UTC clock is behind the build time.
            SYSTEMTIME st;
            string compile = MainForm.getswversion(true);
            string now = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm");
            if ( now.CompareTo(compile) < 0 )
            {
                st = new SYSTEMTIME();
                st.Year = short.Parse( compile.Substring(0,4));
                st.Month = short.Parse( compile.Substring(5,2));
                st.Day = short.Parse( compile.Substring(8,2));
                st.Hour = short.Parse( compile.Substring(11,2));
                st.Minute = short.Parse( compile.Substring(14,2));
                // The text carries no seconds, so the clock is set to the start of the build
                // minute.
                st.Second = 0;
                SetDateTimeMenu.SetSystemTime(ref st);
            }
        }
        /// <summary>
        /// Returns the length of the month shown on MonthButton, reading YearButton for the
        /// leap-year rule of DateTime.IsLeapYear. Any month value not listed falls into the
        /// February branch; with MonthButton limited to 1 to 12 that is only 2.
        /// </summary>
        private int set_day_max( )
        {
		    switch ( short.Parse( MonthButton.Text ) )
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12:
                    return ( 31 );
                case 4:
                case 6:
                case 9:
                case 11:
                    return ( 30 );
	  	        default: // February
                    if ( DateTime.IsLeapYear( short.Parse(YearButton.Text) ) )
                        return( 29 );
                    else
                        return ( 28 );
            }
        }
        /// <summary>
        /// Clamps the day shown to what the current month and year allow, used after a month or
        /// year change. Day 31 with the month changed to 4 returns 30; day 29 of month 2 with the
        /// year changed to a non-leap one returns 28; a day already in range comes back unchanged.
        /// </summary>
        private short change_day_if_leap( )
        {
            short year = short.Parse( YearButton.Text );
            short month = short.Parse( MonthButton.Text );
            short day = short.Parse( DayButton.Text );
            
            if ( ! DateTime.IsLeapYear ( year ) && month == 2 && day == 29 )
                return ( 28 );
            else if ( day > set_day_max( ) )
                return ( (short)set_day_max( ) );
            else
                return ( day );
        }

        private void DayButton_Click(object sender, EventArgs e)
        {
            @var.SimpleInputInt = short.Parse( DayButton.Text );
            SimpleInput si = new SimpleInput( 
                txt.GetText( txt.DATEANDTIMESTR ), txt.GetText( txt.DAYSTR ), "",
                true, true, (int)1, set_day_max( ), (int)0 );
            si.ShowDialog( );
            si = null;
            DayButton.Text = @var.SimpleInputInt.ToString( );
        }
        /// <summary>
        /// Same exchange with range 1 to 12; afterwards the day is clamped, since the new month may
        /// be shorter, for example day 31 becoming 30 when month 4 is chosen.
        /// </summary>
        private void MonthButton_Click(object sender, EventArgs e)
        {
            @var.SimpleInputInt = short.Parse( MonthButton.Text );
            SimpleInput si = new SimpleInput( 
                txt.GetText( txt.DATEANDTIMESTR ), txt.GetText( txt.MONTHSTR ), "",
                true, true, (int)1, 12, (int)0 );
            si.ShowDialog( );
            si = null;
            MonthButton.Text = @var.SimpleInputInt.ToString( );
            DayButton.Text = change_day_if_leap().ToString(); 
        }
        /// <summary>
        /// Year range 2020 to 2399; the day is clamped afterwards because a change to a non-leap
        /// year turns day 29 of month 2 into 28.
        /// </summary>
        private void YearButton_Click(object sender, EventArgs e)
        {
            @var.SimpleInputInt = short.Parse( YearButton.Text );
            SimpleInput si = new SimpleInput( 
                txt.GetText( txt.DATEANDTIMESTR ), txt.GetText( txt.YEARSTR ), "",
                true, true, (int)2020, 2399, (int)0 );
            si.ShowDialog( );
            si = null;
            YearButton.Text = @var.SimpleInputInt.ToString( );
            DayButton.Text = change_day_if_leap().ToString();
        }
        /// <summary>
        /// Hour range 0 to 23; hour, minute and second do not affect the day, so no clamping
        /// follows.
        /// </summary>
        private void HourButton_Click(object sender, EventArgs e)
        {
            @var.SimpleInputInt = short.Parse( HourButton.Text );
            SimpleInput si = new SimpleInput( 
                txt.GetText( txt.DATEANDTIMESTR ), txt.GetText( txt.HOURSTR ), "",
                true, true, (int)0, 23, (int)0 );
            si.ShowDialog( );
            si = null;
            HourButton.Text = @var.SimpleInputInt.ToString( );
        }
        /// <summary>
        /// Minute range 0 to 59.
        /// </summary>
        private void MinuteButton_Click(object sender, EventArgs e)
        {
            @var.SimpleInputInt = short.Parse( MinuteButton.Text );
            SimpleInput si = new SimpleInput( 
                txt.GetText( txt.DATEANDTIMESTR ), txt.GetText( txt.MINUTESTR ), "",
                true, true, (int)0, 59, (int)0 );
            si.ShowDialog( );
            si = null;
            MinuteButton.Text = @var.SimpleInputInt.ToString( );
        }
        /// <summary>
        /// Second range 0 to 59; the value reaches SYSTEMTIME.Second when Enter is pressed.
        /// </summary>
        private void SecondButton_Click(object sender, EventArgs e)
        {
            @var.SimpleInputInt = short.Parse( SecondButton.Text );
            SimpleInput si = new SimpleInput( 
                txt.GetText( txt.DATEANDTIMESTR ), txt.GetText( txt.SECONDSTR ), "",
                true, true, (int)0, 59, (int)0 );
            si.ShowDialog( );
            si = null;
            SecondButton.Text = @var.SimpleInputInt.ToString( );
        }
    }
}
