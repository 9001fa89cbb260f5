/*
 * Shows a modal choice of line rates as buttons, lets the user highlight one, and on Enter stores
 * the chosen rate in the public ratevalue before closing with OK; Esc closes with Abort. Each
 * constructor reads a different source list up to its first zero entry, capped at twelve entries,
 * and wires Enter to a handler that reads the same list back at the highlighted index.
 * ratednbClick and rdclear share ratevalb and maxratenum: a click sets the index, rdclear resets
 * every created button to the normal colour, and the selected one is painted green. Three
 * constructors append a manual button after the list. Their Enter handlers may open a SimpleInput
 * for a typed rate and, in one case, also derive a matching up-rate index in
 * AutoTestData.AutomaticSetup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
	/// <summary>
	/// Results are left in ratevalue and, for two of the Enter handlers, in
	/// AutoTestData.AutomaticSetup; nothing else is handed back.
	/// </summary>
	class RateDownSetup : MeasForm
	{
		/// <summary>
		/// Shared loop counter that each constructor leaves at the number of buttons built;
		/// enter6_Click reuses it to count the up list. A byte suffices because it never passes 13.
		/// </summary>
		byte i;
		/// <summary>
		/// Number of buttons created, manual button included. rdclear colours exactly this many
		/// slots, and enter5_Click and enter6_Click treat index maxratenum - 1 as the manual
		/// button.
		/// </summary>
		byte maxratenum;
		/// <summary>
		/// Row of AutoTestData.hdsltypeidx given to the stc1632w2w4 overload, kept so enter2_Click
		/// reads the same row.
		/// </summary>
		int stc1632w2w4val;
		/// <summary>
		/// Set to the incoming rate at construction, so after Abort, or after a cancelled manual
		/// input, it still holds that rate.
		/// </summary>
		public int ratevalue;
		/// <summary>
		/// Index of the highlighted button, which is also the index into the source list that the
		/// Enter handlers read.
		/// </summary>
		public int ratevalb;
		/// <summary>
		/// Rate buttons in list order: twelve slots, or thirteen when a manual button can follow a
		/// full list.
		/// </summary>
		private Button [] ratednb;
		private Button rateenter;
		/// <summary>
		/// Lists from this table are read again by the Enter handlers, so the highlighted index
		/// only matches the button labels while the table is unchanged.
		/// </summary>
		protected partab s;

		/// <summary>
		/// Lists the AutoTestData.gfreqlistl row picked by gfastTDiv and vsetbuttonnum - 33 in one
		/// column, with the MBITPROSECSTR unit text, and wires Enter to enter3_Click. The button
		/// equal to RateDownV is preselected, otherwise the first one.
		/// </summary>
		public RateDownSetup(int RateDownV )
		{
			this.Name = txt.GetText(txt.RATE_DNSTR);
			HeadMenu.Text = txt.GetText(txt.RATE_DNSTR);
			this.startstopButton.Visible = false;
			this.prnscrButton.Enabled = false;
			this.helpButton.Enabled = false;
			ratevalb = 0;
			ratevalue = RateDownV;
			ratednb = new Button[12];
			// Stops at the first zero entry; at index 11 the counter is bumped before breaking, so
			// i ends as the entry count on both exits (12 when the cap is hit).
			for (i=0 ; AutoTestData.gfreqlistl[AutoTestData.AutomaticSetup.gfastTDiv,AutoTestData.AutomaticSetup.vsetbuttonnum-33,i] != 0; i ++)
			{
				ratednb[i] = new Button();
				
				// 
				// rate?ButtonN  (N: 1,2,3,4 ...)
				// 
				ratednb[i].Name = "ratednb" + i.ToString();
				ratednb[i].Size = new System.Drawing.Size(149, 39);
				ratednb[i].TabIndex = 6+i;
				ratednb[i].BackColor = Const.BUTTONCOLOR;
				ratednb[i].Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
				this.Controls.Add(ratednb[i]);
				ratednb[i].Click += new System.EventHandler(this.ratednbClick);
				ratednb[i].Text =
					AutoTestData.gfreqlistl[AutoTestData.AutomaticSetup.gfastTDiv,AutoTestData.AutomaticSetup.vsetbuttonnum-33,i].ToString() +txt.GetText(txt.MBITPROSECSTR);
				// With duplicate rates the last match wins.
				if (AutoTestData.gfreqlistl[AutoTestData.AutomaticSetup.gfastTDiv,AutoTestData.AutomaticSetup.vsetbuttonnum-33,i] ==RateDownV)
				{
					ratevalb=i;
				}

				// One column 42 px apart: index 11 sits at y = 55 + 11*42 = 517.
				ratednb[i].Location = new System.Drawing.Point(129, 55+(i*42));
				if (i==11){ i++; break;}
			}
			// maxratenum must be set before rdclear, which loops up to it.
			maxratenum = 	i;	
			rdclear();
			
			rateenter = new System.Windows.Forms.Button();
			rateenter.Name = "rateenter";
			rateenter.Size = new System.Drawing.Size(97, 39);
			// i now equals the button count, so Enter follows the last rate button in tab order.
			rateenter.TabIndex = 6+i;
			rateenter.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
			this.Controls.Add(rateenter);
			rateenter.Text = txt.GetText(txt.ENTERSTR);
			rateenter.Location = new System.Drawing.Point(671, 225);
			rateenter.Click += new System.EventHandler(this.enter3_Click);
			// Painted after rdclear so the preselected button stays green.
			ratednb[ratevalb].BackColor = Const.LGREENBUTTONCOLOR;
		}
		/// <summary>
		/// Same dialog built from s.minratedownlist with the KBITPROSECSTR unit text, laid out in
		/// two columns of six, with Enter wired to enter_Click.
		/// </summary>
		public RateDownSetup(int RateDownV, partab stockvdslparstructi)
		{
			this.Name = txt.GetText(txt.RATE_DNSTR);
			HeadMenu.Text = txt.GetText(txt.RATE_DNSTR);
			this.startstopButton.Visible = false;
			this.prnscrButton.Enabled = false;
			this.helpButton.Enabled = false;
			s = stockvdslparstructi;

			ratevalb = 0;
			ratevalue = RateDownV;
			ratednb = new Button[12];
			for (i=0 ; stockvdslparstructi.minratedownlist[i] != 0; i ++)
			{
				ratednb[i] = new Button();
				
				// 
				// rate?ButtonN  (N: 1,2,3,4 ...)
				// 
				ratednb[i].Name = "ratednb" + i.ToString();
				ratednb[i].Size = new System.Drawing.Size(149, 39);
				ratednb[i].TabIndex = 6+i;
				ratednb[i].BackColor = Const.BUTTONCOLOR;
				ratednb[i].Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
				this.Controls.Add(ratednb[i]);
				ratednb[i].Click += new System.EventHandler(this.ratednbClick);
				ratednb[i].Text =
					stockvdslparstructi.minratedownlist[i].ToString()+txt.GetText(txt.KBITPROSECSTR);
				if (stockvdslparstructi.minratedownlist[i] ==RateDownV)
				{
					ratevalb=i;
				}

				// Indices 0 to 5 go in the left column and 6 to 11 in the right: index 8 lands at
				// (450, 55 + 2*42 = 139).
				if (i < 6) ratednb[i].Location = new System.Drawing.Point(129, 55+(i*42));
				else ratednb[i].Location = new System.Drawing.Point(450, 55+((i-6)*42));
				// Entries equal to 1 keep their slot and index but are hidden, so the
				// index-to-list mapping stays intact.
				if (stockvdslparstructi.minratedownlist[i] == 1) ratednb[i].Visible = false;
				if (i==11){ i++; break;}
			}
			maxratenum = 	i;	
			rdclear();
			
			rateenter = new System.Windows.Forms.Button();
			rateenter.Name = "rateenter";
			rateenter.Size = new System.Drawing.Size(97, 39);
			rateenter.TabIndex = 6+i;
			rateenter.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
			this.Controls.Add(rateenter);
			rateenter.Text = txt.GetText(txt.ENTERSTR);
			rateenter.Location = new System.Drawing.Point(671, 225);
			rateenter.Click += new System.EventHandler(this.enter_Click);
			ratednb[ratevalb].BackColor = Const.LGREENBUTTONCOLOR;
		}
		/// <summary>
		/// Down-rate list followed by a manual button; Enter goes to enter6_Click, which also sets
		/// the up rate. ratevalb starts at 30, which no list index reaches, to mark that nothing
		/// matched RateDownV yet.
		/// </summary>
		public RateDownSetup(int RateDownV, partab stockvdslparstructi , int RateDown , int manual, int down)
		{
			this.Name = txt.GetText(txt.RATE_DNSTR);
			HeadMenu.Text = txt.GetText(txt.RATE_DNSTR);
			this.startstopButton.Visible = false;
			this.prnscrButton.Enabled = false;
			this.helpButton.Enabled = false;
			s = stockvdslparstructi;

			ratevalb = 30;
			ratevalue = RateDownV;
			ratednb = new Button[13];
			for (i=0 ; stockvdslparstructi.minratedownlist[i] != 0; i ++)
			{
				ratednb[i] = new Button();
				
				// 
				// rate?ButtonN  (N: 1,2,3,4 ...)
				// 
				ratednb[i].Name = "ratednb" + i.ToString();
				ratednb[i].Size = new System.Drawing.Size(149, 39);
				ratednb[i].TabIndex = 6+i;
				ratednb[i].BackColor = Const.BUTTONCOLOR;
				ratednb[i].Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
				this.Controls.Add(ratednb[i]);
				ratednb[i].Click += new System.EventHandler(this.ratednbClick);
				ratednb[i].Text =
					stockvdslparstructi.minratedownlist[i].ToString()+txt.GetText(txt.KBITPROSECSTR);
				if (stockvdslparstructi.minratedownlist[i] ==RateDownV)
				{
					ratevalb=i;
				}

				if (i < 6) ratednb[i].Location = new System.Drawing.Point(129, 55+(i*42));
				else ratednb[i].Location = new System.Drawing.Point(450, 55+((i-6)*42));
				if (stockvdslparstructi.minratedownlist[i] == 1) ratednb[i].Visible = false;
				if (i==11){ i++; break;}
			}
			// The manual button takes the slot right after the last list entry, index 12 at most,
			// which is why this array has thirteen slots.
			ratednb[i] = new Button();
				
			// 
			// rate?ButtonN  (N: 1,2,3,4 ...)
			// 
			ratednb[i].Name = "ratednb" + i.ToString();
			ratednb[i].Size = new System.Drawing.Size(149, 39);
			ratednb[i].TabIndex = 6+i;
			ratednb[i].BackColor = Const.BUTTONCOLOR;
			ratednb[i].Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
			this.Controls.Add(ratednb[i]);
			ratednb[i].Click += new System.EventHandler(this.ratednbClick);
			ratednb[i].Text =
				txt.GetText(txt.MANUALSTR);
			// No list entry matched RateDownV, so the manual button is preselected.
			if (ratevalb ==30)
			{
				ratevalb=i;
			}

			if (i < 6) ratednb[i].Location = new System.Drawing.Point(129, 55+(i*42));
			else ratednb[i].Location = new System.Drawing.Point(450, 55+((i-6)*42));
			if (stockvdslparstructi.minratedownlist[i] == 1) ratednb[i].Visible = false;

			// Counts the manual button too, so maxratenum - 1 is its index.
			i++;
			maxratenum = 	i;	
			rdclear();
			
			rateenter = new System.Windows.Forms.Button();
			rateenter.Name = "rateenter";
			rateenter.Size = new System.Drawing.Size(97, 39);
			rateenter.TabIndex = 6+i;
			rateenter.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
			this.Controls.Add(rateenter);
			rateenter.Text = txt.GetText(txt.ENTERSTR);
			rateenter.Location = new System.Drawing.Point(671, 225);
			rateenter.Click += new System.EventHandler(this.enter6_Click);
			ratednb[ratevalb].BackColor = Const.LGREENBUTTONCOLOR;
		}
		/// <summary>
		/// Up-rate variant titled with RATEUPSTR: reads s.minrateuplist, matches RateDownV against
		/// it, appends a manual button and wires Enter to enter4_Click, which only reads the list.
		/// </summary>
		public RateDownSetup(int RateDownV, partab stockvdslparstructi , int RateUp)
		{
			this.Name = txt.GetText(txt.RATEUPSTR);
			HeadMenu.Text = txt.GetText(txt.RATEUPSTR);
			this.startstopButton.Visible = false;
			this.prnscrButton.Enabled = false;
			this.helpButton.Enabled = false;
			s = stockvdslparstructi;

			ratevalb = 30;
			ratevalue = RateDownV;
			ratednb = new Button[13];
			for (i=0 ; stockvdslparstructi.minrateuplist[i] != 0; i ++)
			{
				ratednb[i] = new Button();
				
				// 
				// rate?ButtonN  (N: 1,2,3,4 ...)
				// 
				ratednb[i].Name = "ratednb" + i.ToString();
				ratednb[i].Size = new System.Drawing.Size(149, 39);
				ratednb[i].TabIndex = 6+i;
				ratednb[i].BackColor = Const.BUTTONCOLOR;
				ratednb[i].Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
				this.Controls.Add(ratednb[i]);
				ratednb[i].Click += new System.EventHandler(this.ratednbClick);
				ratednb[i].Text =
					stockvdslparstructi.minrateuplist[i].ToString()+txt.GetText(txt.KBITPROSECSTR);
				if (stockvdslparstructi.minrateuplist[i] ==RateDownV)
				{
					ratevalb=i;
				}

				if (i < 6) ratednb[i].Location = new System.Drawing.Point(129, 55+(i*42));
				else ratednb[i].Location = new System.Drawing.Point(450, 55+((i-6)*42));
				if (stockvdslparstructi.minrateuplist[i] == 1) ratednb[i].Visible = false;
				if (i==11){ i++; break;}
			}
			ratednb[i] = new Button();
				
			// 
			// rate?ButtonN  (N: 1,2,3,4 ...)
			// 
			ratednb[i].Name = "ratednb" + i.ToString();
			ratednb[i].Size = new System.Drawing.Size(149, 39);
			ratednb[i].TabIndex = 6+i;
			ratednb[i].BackColor = Const.BUTTONCOLOR;
			ratednb[i].Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
			this.Controls.Add(ratednb[i]);
			ratednb[i].Click += new System.EventHandler(this.ratednbClick);
			ratednb[i].Text =
				txt.GetText(txt.MANUALSTR);
			if (ratevalb ==30)
			{
				ratevalb=i;
			}

			if (i < 6) ratednb[i].Location = new System.Drawing.Point(129, 55+(i*42));
			else ratednb[i].Location = new System.Drawing.Point(450, 55+((i-6)*42));
			if (stockvdslparstructi.minrateuplist[i] == 1) ratednb[i].Visible = false;

			i++;
			maxratenum = 	i;	
			rdclear();
			
			rateenter = new System.Windows.Forms.Button();
			rateenter.Name = "rateenter";
			rateenter.Size = new System.Drawing.Size(97, 39);
			rateenter.TabIndex = 6+i;
			rateenter.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
			this.Controls.Add(rateenter);
			rateenter.Text = txt.GetText(txt.ENTERSTR);
			rateenter.Location = new System.Drawing.Point(671, 225);
			rateenter.Click += new System.EventHandler(this.enter4_Click);
			ratednb[ratevalb].BackColor = Const.LGREENBUTTONCOLOR;
		}
		/// <summary>
		/// Same as the previous up-rate overload except that Enter goes to enter5_Click, where the
		/// manual button opens a numeric input.
		/// </summary>
		public RateDownSetup(int RateDownV, partab stockvdslparstructi , int RateUp , int manual)
		{
			this.Name = txt.GetText(txt.RATEUPSTR);
			HeadMenu.Text = txt.GetText(txt.RATEUPSTR);
			this.startstopButton.Visible = false;
			this.prnscrButton.Enabled = false;
			this.helpButton.Enabled = false;
			s = stockvdslparstructi;

			ratevalb = 30;
			ratevalue = RateDownV;
			ratednb = new Button[13];
			for (i=0 ; stockvdslparstructi.minrateuplist[i] != 0; i ++)
			{
				ratednb[i] = new Button();
				
				// 
				// rate?ButtonN  (N: 1,2,3,4 ...)
				// 
				ratednb[i].Name = "ratednb" + i.ToString();
				ratednb[i].Size = new System.Drawing.Size(149, 39);
				ratednb[i].TabIndex = 6+i;
				ratednb[i].BackColor = Const.BUTTONCOLOR;
				ratednb[i].Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
				this.Controls.Add(ratednb[i]);
				ratednb[i].Click += new System.EventHandler(this.ratednbClick);
				ratednb[i].Text =
					stockvdslparstructi.minrateuplist[i].ToString()+txt.GetText(txt.KBITPROSECSTR);
				if (stockvdslparstructi.minrateuplist[i] ==RateDownV)
				{
					ratevalb=i;
				}

				if (i < 6) ratednb[i].Location = new System.Drawing.Point(129, 55+(i*42));
				else ratednb[i].Location = new System.Drawing.Point(450, 55+((i-6)*42));
				if (stockvdslparstructi.minrateuplist[i] == 1) ratednb[i].Visible = false;
				if (i==11){ i++; break;}
			}
			ratednb[i] = new Button();
				
			// 
			// rate?ButtonN  (N: 1,2,3,4 ...)
			// 
			ratednb[i].Name = "ratednb" + i.ToString();
			ratednb[i].Size = new System.Drawing.Size(149, 39);
			ratednb[i].TabIndex = 6+i;
			ratednb[i].BackColor = Const.BUTTONCOLOR;
			ratednb[i].Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
			this.Controls.Add(ratednb[i]);
			ratednb[i].Click += new System.EventHandler(this.ratednbClick);
			ratednb[i].Text =
				txt.GetText(txt.MANUALSTR);
			if (ratevalb ==30)
			{
				ratevalb=i;
			}

			if (i < 6) ratednb[i].Location = new System.Drawing.Point(129, 55+(i*42));
			else ratednb[i].Location = new System.Drawing.Point(450, 55+((i-6)*42));
			if (stockvdslparstructi.minrateuplist[i] == 1) ratednb[i].Visible = false;

			i++;
			maxratenum = 	i;	
			rdclear();
			
			rateenter = new System.Windows.Forms.Button();
			rateenter.Name = "rateenter";
			rateenter.Size = new System.Drawing.Size(97, 39);
			rateenter.TabIndex = 6+i;
			rateenter.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
			this.Controls.Add(rateenter);
			rateenter.Text = txt.GetText(txt.ENTERSTR);
			rateenter.Location = new System.Drawing.Point(671, 225);
			rateenter.Click += new System.EventHandler(this.enter5_Click);
			ratednb[ratevalb].BackColor = Const.LGREENBUTTONCOLOR;
		}
		/// <summary>
		/// Each nonzero entry in row stc1632w2w4 of AutoTestData.hdsltypeidx is an index into
		/// AutoTestData.stockhdslparstruct; that entry's bitrate labels the button and is matched
		/// against RateDownV. Enter goes to enter2_Click.
		/// </summary>
		public RateDownSetup(int RateDownV, int stc1632w2w4)
		{
			this.Name = txt.GetText(txt.RATE_DNSTR);
			HeadMenu.Text = txt.GetText(txt.RATE_DNSTR);
			this.startstopButton.Visible = false;
			this.prnscrButton.Enabled = false;
			this.helpButton.Enabled = false;
			ratevalb = 0;
			ratevalue = RateDownV;
			stc1632w2w4val = stc1632w2w4;
			ratednb = new Button[12];
			for (i=0 ; AutoTestData.hdsltypeidx[stc1632w2w4,i] != 0; i ++)
			{
				ratednb[i] = new Button();
				
				// 
				// rate?ButtonN  (N: 1,2,3,4 ...)
				// 
				ratednb[i].Name = "ratednb" + i.ToString();
				ratednb[i].Size = new System.Drawing.Size(149, 39);
				ratednb[i].TabIndex = 6+i;
				ratednb[i].BackColor = Const.BUTTONCOLOR;
				ratednb[i].Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
				this.Controls.Add(ratednb[i]);
				ratednb[i].Click += new System.EventHandler(this.ratednbClick);
				ratednb[i].Text =
					AutoTestData.stockhdslparstruct[AutoTestData.hdsltypeidx[stc1632w2w4,i]].bitrate.ToString()+txt.GetText(txt.KBITPROSECSTR);
				if (AutoTestData.stockhdslparstruct[AutoTestData.hdsltypeidx[stc1632w2w4,i]].bitrate ==RateDownV)
				{
					ratevalb=i;
				}

				if (i < 6) ratednb[i].Location = new System.Drawing.Point(129, 55+(i*42));
				else ratednb[i].Location = new System.Drawing.Point(450, 55+((i-6)*42));
				if (i==11){ i++; break;}
			}
			maxratenum = 	i;	
			rdclear();
			
			rateenter = new System.Windows.Forms.Button();
			rateenter.Name = "rateenter";
			rateenter.Size = new System.Drawing.Size(97, 39);
			rateenter.TabIndex = 6+i;
			rateenter.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
			this.Controls.Add(rateenter);
			rateenter.Text = txt.GetText(txt.ENTERSTR);
			rateenter.Location = new System.Drawing.Point(671, 225);
			rateenter.Click += new System.EventHandler(this.enter2_Click);
			ratednb[ratevalb].BackColor = Const.LGREENBUTTONCOLOR;
		}
		protected override void esc_Click(object sender, System.EventArgs e)
		{
			// ratevalue keeps the value passed in.
			this.DialogResult=DialogResult.Abort;
		}
		private void enter_Click(object sender , System.EventArgs e)
		{
			ratevalue = s.minratedownlist[ratevalb];
			this.DialogResult=DialogResult.OK;
		}
		/// <summary>
		/// Maps the chosen down-rate position to an up-list position, with both lists aligned at
		/// their ends, and stores it in RateUpNum; for list choices the up rate goes to RateUpVal.
		/// </summary>
		private void enter6_Click(object sender , System.EventArgs e)
		{
			// Recounts the up list with the same zero terminator and twelve-entry cap as the
			// constructors; the i++ below adds one for a manual slot, so j = up count + 1.
			for (i=0 ; s.minrateuplist[i] != 0; i ++)
			{
				if (i==11){ i++; break;}
			}
			i++;

			int n;
			int j=i;
			// k = down count - up count, since maxratenum also counts the manual button. Example:
			// 8 down and 6 up entries give maxratenum 9, j 7, k 2; down index 4 maps to up index
			// 2, and down index 1 clamps to 0.
			int k = maxratenum - j;
			if (ratevalb >= k) n = ratevalb - k;
			else n = 0;
			
			if (ratevalb == (maxratenum - 1))
			{
				int maxrate;
				int	minrate;

				// The allowed range depends on the GFast option: 1500000 to 212000000, otherwise 0
				// to 999999.
				if(@var.options.GFast)
				{
					maxrate = 212000000;
					minrate = 1500000;
				}
				else
				{
					maxrate = 999999;
					minrate = 0;
				}

				// The input dialog's result is read back from @var.SimpleInputInt, which is
				// cleared before the dialog opens.
				@var.SimpleInputInt = 0;
				SimpleInput rs = new SimpleInput(txt.GetText(txt.RATE_DNSTR) +" "+ txt.GetText(txt.SETTINGSSTR),txt.GetText(txt.RATE_DNSTR),txt.GetText(txt.KBITPROSECSTR),true,true,minrate,maxrate,0);
				rs.ShowDialog();
				if (rs.DialogResult == DialogResult.OK)
				{
					ratevalue = @var.SimpleInputInt;
					// Points RateUpNum at j - 1, the slot after the last up entry. With the
					// numbers above that is 6, the same as the n computed from the manual index 8
					// minus k.
					n = j - 1;
				}
				rs = null;
			}
			else  
			{
				ratevalue = s.minratedownlist[ratevalb];
				// RateUpVal is only written for list choices; the manual path leaves its earlier
				// value.
				AutoTestData.AutomaticSetup.RateUpVal = s.minrateuplist[n];
			}
			// Written on both paths, including a cancelled manual input.
			AutoTestData.AutomaticSetup.RateUpNum = n;
			this.DialogResult=DialogResult.OK;
		}
		private void enter4_Click(object sender , System.EventArgs e)
		{
			ratevalue = s.minrateuplist[ratevalb];			
			this.DialogResult=DialogResult.OK;
		}
		/// <summary>
		/// The last button is the manual one and opens the same bounded input for the up rate;
		/// cancelling keeps ratevalue at the value passed in.
		/// </summary>
		private void enter5_Click(object sender , System.EventArgs e)
		{
			
			if (ratevalb == (maxratenum - 1))
			{
				int maxrate;
				int	minrate;

				if(@var.options.GFast)
				{
					maxrate = 212000000;
					minrate = 1500000;
				}
				else
				{
					maxrate = 999999;
					minrate = 0;
				}

				@var.SimpleInputInt = 0;
				SimpleInput rs = new SimpleInput(txt.GetText(txt.RATEUPSTR) +" "+ txt.GetText(txt.SETTINGSSTR),txt.GetText(txt.RATEUPSTR),txt.GetText(txt.KBITPROSECSTR),true,true,minrate,maxrate,0);
				rs.ShowDialog();
				if (rs.DialogResult == DialogResult.OK)
				{
					ratevalue = @var.SimpleInputInt;
				}
				rs = null;
			}
			else  ratevalue = s.minrateuplist[ratevalb];
			this.DialogResult=DialogResult.OK;
		}
		private void enter2_Click(object sender , System.EventArgs e)
		{
			// The index goes through hdsltypeidx: the entry's bitrate becomes ratevalue and the
			// type index itself becomes AutoMeasType.
			ratevalue = AutoTestData.stockhdslparstruct[AutoTestData.hdsltypeidx[stc1632w2w4val,ratevalb]].bitrate;
			AutoTestData.AutomaticSetup.AutoMeasType = AutoTestData.hdsltypeidx[stc1632w2w4val,ratevalb];
			this.DialogResult=DialogResult.OK;
		}
		private void enter3_Click(object sender , System.EventArgs e)
		{
			// Reads the gfreqlistl row named by the current gfastTDiv and vsetbuttonnum, so it
			// matches the buttons only if these are the same as at construction.
			ratevalue = AutoTestData.gfreqlistl[AutoTestData.AutomaticSetup.gfastTDiv,AutoTestData.AutomaticSetup.vsetbuttonnum-33,ratevalb];	
			this.DialogResult=DialogResult.OK;
		}

		/// <summary>
		/// Finds the clicked button's index by comparing the sender with each slot; unfilled slots
		/// are null and never match. Only a button in slot 12, which the 13-slot overloads create
		/// when the list fills all twelve places, falls through to 12.
		/// </summary>
		private void ratednbClick(object sender , System.EventArgs e)
		{
			if (sender.Equals(ratednb[0]))
			{				
				ratevalb = 0;
			}
			else if (sender.Equals(ratednb[1]))
			{				
				ratevalb = 1;
			}
			else if (sender.Equals(ratednb[2]))
			{
				ratevalb = 2;
			}
			else if (sender.Equals(ratednb[3]))
			{	
				ratevalb = 3;
			}
			else if (sender.Equals(ratednb[4]))
			{
				ratevalb = 4;
			}
			else if (sender.Equals(ratednb[5]))
			{
				ratevalb = 5;
			}
			else if (sender.Equals(ratednb[6]))
			{
				ratevalb = 6;
			}
			else if (sender.Equals(ratednb[7]))
			{
				ratevalb = 7;
			}
			else if (sender.Equals(ratednb[8]))
			{
				ratevalb = 8;
			}
			else if (sender.Equals(ratednb[9]))
			{
				ratevalb = 9;
			}
			else if (sender.Equals(ratednb[10]))
			{
				ratevalb = 10;
			}
			else if (sender.Equals(ratednb[11]))
			{
				ratevalb = 11;
			}

			else ratevalb = 12;
			// Clear all, then paint the selected one, so exactly one button is green.
			rdclear();
			ratednb[ratevalb].BackColor = Const.LGREENBUTTONCOLOR;
		}

		/// <summary>
		/// Every slot below maxratenum was filled by the constructor, so each one colours without a
		/// null check.
		/// </summary>
		private void rdclear()
		{
			
			for (byte n=0 ; n != maxratenum; n ++ )
			{
				ratednb[n].BackColor = Const.BUTTONCOLOR;
			}
		}
	}
}
