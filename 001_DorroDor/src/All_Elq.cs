/*
 * Builds two menu forms and a small static holder. The constructors of ManSingleEndMenu and
 * ManEndEndMenu lay out a fixed grid of image buttons, captions and line pictures. Flags in
 * var.options decide whether each entry gets a live button with a click handler or only a grayed
 * bitmap and a caption in Const.LGRAYLINECOLOR. A live button opens its measurement form with
 * ShowDialog, so the menu waits until that form closes. All handlers but
 * ManSingleEndMenu.bmbutton14_Click set var.dir_type to 1 before building the form. BVar holds one
 * static int that the whole program can read and write.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Printing;


namespace DorroDor
{
	/// <summary>
	/// Menu with a grid of five columns and up to three rows. Columns start at x 24, 186, 348, 510
	/// and 672, which is a step of 162. Rows start at y 81, 212 and 343, which is a step of 131.
	/// Each caption sits 51 px right of and 57 px below its button, so the button at (24, 81) has
	/// its caption at (75, 138).
	/// </summary>
	internal class ManSingleEndMenu : CommonForm
	{

		/// <summary>
		/// — оздание пункта меню
		/// </summary>
		public ManSingleEndMenu()
		{
			this.Name = "ManSingleEndMenu";
			HeadMenu.Text = txt.GetText(txt.SINGLEENDMANMODESSTR);

			// Only fb1 is usable on this form, and its caption is set to the escape text. The
			// other five function buttons stay disabled.
			fb1.Enabled = true;
			fb2.Enabled = false;
			fb3.Enabled = false;
			fb4.Enabled = false;
			fb5.Enabled = false;
			fb6.Enabled = false;

			fb1.Text = txt.GetText(txt.ESCSTR);
			fb1.Click += new EventHandler(this.fb1_Click);

			// 1
			CreateBmButton(24, 81, var.bmbimglist.Images[56], new System.EventHandler(this.bmbutton0_Click));
			CreateLabel("l1", 14, txt.TRANSMITTERSTR, 1, 75, 138);
			// Each line picture sits above its button. The first one is at (99, 47), which is 75
			// px right of and 34 px above the button at (24, 81).
			CreatePicFromFile("pic1", "tx_l1.bmp", 99, 47);
			// 2
			CreateBmButton(186, 81, var.bmbimglist.Images[51], new System.EventHandler(this.bmbutton1_Click));
			CreateLabel("l2", 14, txt.SEL_RECEIVERSTR, 1, 237, 138);
			CreatePicFromFile("pic2", "rx_l1.bmp", 261, 47);
			// 3
			CreateBmButton(348, 81, var.bmbimglist.Images[52], new System.EventHandler(this.bmbutton2_Click));
			CreateLabel("l3", 14, txt.WBRECEIVERSTR, 1, 399, 138);
			CreatePicFromFile("pic3", "rx_l1.bmp", 423, 47);
			// 4
			CreateBmButton(510, 81, var.bmbimglist.Images[47], new System.EventHandler(this.bmbutton3_Click));
			CreateLabel("l4", 14, txt.WBNOISESTR, 1, 561, 138);
			CreatePicFromFile("pic4", "rx_l1.bmp", 585, 47);
			// 5
			CreateBmButton(672, 81, var.bmbimglist.Images[46], new System.EventHandler(this.bmbutton4_Click));
			CreateLabel("l5", 14, txt.IMPNOISESTR, 1, 722, 138);
			CreatePicFromFile("pic5", "rx_l1.bmp", 747, 47);

			// 6
			CreateBmButton(24, 212, var.bmbimglist.Images[17], new System.EventHandler(this.bmbutton5_Click));
			CreateLabel("l6", 14, txt.UNBALANCESTR, 1, 75, 269);
			CreatePicFromFile("pic6", "rx_tx_l1.bmp", 99, 178);
			// 7
			CreateBmButton(186, 212, var.bmbimglist.Images[45], new System.EventHandler(this.bmbutton6_Click));
			CreateLabel("l7", 14, txt.NEXTSTR, 1, 237, 269);
			// The "next" entry gets two pictures side by side, tx_l2 at x 194 and rx_l1 at x 261,
			// where the other entries get one.
			CreatePicFromFile("pic7", "tx_l2.bmp", 194, 178);
			CreatePicFromFile("pic8", "rx_l1.bmp", 261, 178);
			// 8
			CreateBmButton(348, 212, var.bmbimglist.Images[54], new System.EventHandler(this.bmbutton7_Click));
			CreateLabel("l8", 14, txt.SPECTRUMSTR, 1, 399, 269);
			CreatePicFromFile("pic9", "rx_l1.bmp", 412, 178);
			// 9
			CreateBmButton(510, 212, var.bmbimglist.Images[43], new System.EventHandler(this.bmbutton8_Click));
			CreateLabel("l9", 14, txt.IMPEDANCESTR, 1, 561, 269);
			CreatePicFromFile("pic10", "rx_tx_l1.bmp", 574, 178);
			// 0
			CreateBmButton(672, 212, var.bmbimglist.Images[50], new System.EventHandler(this.bmbutton9_Click));
			CreateLabel("l0", 14, txt.RETLOSSSTR, 1, 722, 269);
			CreatePicFromFile("pic11", "rx_tx_l1.bmp", 736, 178);

			// 11
			if (!var.options.GFast)
			{
				if (var.options.VFPackage)
				{
					CreateBmButton(24, 343, var.bmbimglist.Images[42], new System.EventHandler(this.bmbutton10_Click));
					CreatePicFromFile("pic12", "rx_tx_L1.bmp", 99, 309);
					CreateLabel("l11", 14, txt.ECHOTESTSTR, 1, 75, 400);
				}
				else
				{
					// The unavailable form of an entry creates no button, so nothing can be
					// clicked. A grayed bitmap is drawn at the button position (24, 343) and the
					// caption is recolored.
					CreatePicFromFile("pic12", "rx_tx_L1s.bmp", 99, 309);
					CreatePicFromFile("pic12s", "bmbs\\bmb42s.bmp", 24, 343);
					Label l1 = CreateLabel("l11", 14, txt.ECHOTESTSTR, 1, 75, 400);
					l1.ForeColor = Const.LGRAYLINECOLOR;
				}
				// 12
				if (var.options.ActiveBridge)
				{
					CreateBmButton(672, 343, var.bmbimglist.Images[55], new System.EventHandler(this.bmbutton14_Click));
					CreatePicFromFile("pic17", "rx_tx_l1.bmp", 736, 309);
					CreateLabel("l15", 14, txt.TELEPHONESTR, 1, 722, 400);
				}
				else
				{
					CreatePicFromFile("pic17", "rx_tx_l1s.bmp", 736, 309);
					CreatePicFromFile("pic17", "bmbs\\bmb55s.bmp", 672, 343);
					Label l2 = CreateLabel("l15", 14, txt.TELEPHONESTR, 1, 722, 400);
					l2.ForeColor = Const.LGRAYLINECOLOR;
				}
				// 13
				if (var.options.Selt)
				{
					CreateBmButton(510, 343, var.bmbimglist.Images[44], new System.EventHandler(this.bmbutton13_Click));
					CreatePicFromFile("pic16", "rx_tx_l1.bmp", 574, 309);
					CreateLabel("l14", 14, txt.LOSS_ESTIMSTR, 1, 561, 400);
				}
				else
				{
					CreatePicFromFile("pic16", "rx_tx_l1s.bmp", 574, 309);
					CreatePicFromFile("pic16", "bmbs\\bmb44s.bmp", 510, 343);
					Label l3 = CreateLabel("l14", 14, txt.LOSS_ESTIMSTR, 1, 561, 400);
					l3.ForeColor = Const.LGRAYLINECOLOR;
				}
			}
			// 10
			if (var.options.Interruption)
			{
				CreateBmButton(186, 343, var.bmbimglist.Images[36], new System.EventHandler(this.bmbutton11_Click));
				CreatePicFromFile("pic13", "tx_l2.bmp", 194, 309);
				CreatePicFromFile("pic14", "rx_l1.bmp", 261, 309);
				CreateLabel("l12", 14, txt.INTERRUPTIONSTR, 1, 237, 400);
			}
			else
			{
				// Without the Interruption option, the button is replaced by the grayed bmb36s
				// bitmap and both line pictures use their grayed "s" variants.
				CreatePicFromFile("pic14", "bmbs\\bmb36s.bmp", 186, 343);
				CreatePicFromFile("pic13", "tx_l2s.bmp", 194, 309);
				CreatePicFromFile("pic14", "rx_l1s.bmp", 261, 309);
				Label l4 = CreateLabel("l12", 14, txt.INTERRUPTIONSTR, 1, 237, 400);
				l4.ForeColor = Const.LGRAYLINECOLOR;
			}
			//14
			if (var.options.Spectrogram)
			{
				CreateBmButton(348, 343, var.bmbimglist.Images[53], new System.EventHandler(this.bmbutton12_Click));
				CreatePicFromFile("pic15", "rx_l1.bmp", 412, 309);
				CreateLabel("l13", 14, txt.SPECTROGRAMSTR, 1, 399, 400);
			}
			else
			{
				CreatePicFromFile("pic15", "rx_l1s.bmp", 412, 309);
				CreatePicFromFile("pic15", "bmbs\\bmb53s.bmp", 348, 343);
				Label l5 = CreateLabel("l13", 14, txt.SPECTROGRAMSTR, 1, 399, 400);
				l5.ForeColor = Const.LGRAYLINECOLOR;
			}
		}

		public override void RespondToMessage(int x, int y)
		{
			MessageBox.Show("menu2", "caption", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2);
		}

		/// <summary>
		/// timer1 is disposed before DialogResult is set. Setting DialogResult on a form shown with
		/// ShowDialog closes it, and the caller gets DialogResult.Cancel.
		/// </summary>
		private void fb1_Click(object sender, EventArgs e)
		{
			this.timer1.Dispose();
			this.DialogResult = DialogResult.Cancel;
		}

		#region Кнопки меню
		private void bmbutton0_Click(object sender, System.EventArgs e)
		{
			// dir_type is set before the measurement form is constructed. Code in that form's
			// constructor or display path therefore already sees the value 1.
			var.dir_type = 1;
			TransmitMeas transmitm1 = new TransmitMeas();
			// ShowDialog blocks until the measurement form closes. Its result is ignored, and the
			// form is then dropped from the local variable.
			transmitm1.ShowDialog();
			transmitm1 = null;
		}
		private void bmbutton1_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			Rec rec1 = new Rec();
			rec1.ShowDialog();
			rec1 = null;
		}
		private void bmbutton2_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			WbRec wbrec1 = new WbRec();
			wbrec1.ShowDialog();
			wbrec1 = null;
		}
		private void bmbutton3_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			WNoise wNoise1 = new WNoise();
			wNoise1.ShowDialog();
			wNoise1 = null;
		}
		private void bmbutton4_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			INoise iNoise1 = new INoise();
			iNoise1.ShowDialog();
			iNoise1 = null;
		}
		private void bmbutton5_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			// NBR serves three entries, with the constructor argument as the only difference: 2
			// for unbalance here, 1 for "next" and 3 for return loss.
			NBR nbr1 = new NBR(2);
			nbr1.ShowDialog();
			nbr1 = null;
		}
		private void bmbutton6_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			NBR nbr1 = new NBR(1);
			nbr1.ShowDialog();
			nbr1 = null;
		}
		private void bmbutton7_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			Spekt spekt1 = new Spekt();
			spekt1.ShowDialog();
			spekt1 = null;
		}
		private void bmbutton8_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			Impedance impedance1 = new Impedance();
			impedance1.ShowDialog();
			impedance1 = null;
		}
		private void bmbutton9_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			NBR nbr1 = new NBR(3);
			nbr1.ShowDialog();
			nbr1 = null;
		}
		private void bmbutton10_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			Echo echo1 = new Echo();
			echo1.ShowDialog();
			echo1 = null;
		}
		private void bmbutton11_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			Interruption interrupt = new Interruption();
			interrupt.ShowDialog();
			interrupt = null;
		}
		private void bmbutton12_Click(object sender, System.EventArgs e)
		{
			// The target folder is built from the fixed prefix "\\USB HD", then var.ProgDir, then
			// "\\Spectrogram". If var.ProgDir were "\\P", sn would be "\\USB
			// HD\\P\\Spectrogram\\spgmview.exe". The sources s and st come from under var.AppPath.
			string ProgDir = "\\USB HD" + var.ProgDir + "\\Spectrogram";
			string s = var.AppPath + "\\Spectrogram\\spgmview.exe";
			string st = var.AppPath + "\\Str\\spgm.txt";
			string sn = ProgDir + "\\spgmview.exe";
			string snf = ProgDir + "\\spgm.txt";

			// Запустить спектрограмму
			var.dir_type = 1;
			// The spectrogram form runs first. The copy offer appears only after it has closed.
			spgm spgm1 = new spgm();
			spgm1.ShowDialog();
			spgm1 = null;

			// The copy question is asked only when Check_Pendrive returns true and at least one of
			// the two target files is missing.
			if (var.Check_Pendrive())
			{
				if (!File.Exists(sn) || !File.Exists(snf))
				{
					MesBox mb2 = new MesBox(txt.GetText(txt.QUERY_QSTR),
						txt.GetText(txt.SPGMCOPYSTR),
						Const.BGCOLOR, txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
					// The yes and no captions come from txt. The code treats DialogResult.OK as
					// the yes answer, and any other result skips the copy.
					DialogResult dr1 = mb2.ShowDialog();
					mb2 = null;
					if (dr1 == DialogResult.OK)
					{
						PleaseWait wait = new PleaseWait(txt.GetText(txt.PLEASEWAIT2STR));
						// The wait window is made visible, and DoEvents lets it paint before the
						// copies block the UI thread.
						wait.Visible = true;
						Application.DoEvents();
						if (!Directory.Exists(ProgDir))
						{
							Directory.CreateDirectory(ProgDir);
						}

						// Both files are copied with overwrite set to true, even if only one was
						// missing. An existing copy at the target is replaced.
						System.IO.File.Copy(s, sn, true);
						System.IO.File.Copy(st, snf, true);
						wait.Visible = false;
						wait = null;
						// DoEvents runs again so the hidden wait window is removed from the screen
						// before the handler returns.
						Application.DoEvents();
					}

				}
			}
		}
		private void bmbutton13_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			SELoss se = new SELoss();
			se.ShowDialog();
			se = null;
		}
		/// <summary>
		/// Unlike the other handlers, this one leaves var.dir_type at whatever value it already
		/// had.
		/// </summary>
		private void bmbutton14_Click(object sender, EventArgs e)
		{
			Telephone telephone1 = new Telephone();
			telephone1.ShowDialog();
			telephone1 = null;
		}
		#endregion
	}

	// Меню измерений от конца к концу
	internal class ManEndEndMenu : CommonForm
	{
		/// <summary>
		/// Entries here come in pairs of Tx and Rx buttons 182 px apart. Relative to the Tx button
		/// at (22, 75), the Tx caption is at x 130 (+108), the shared caption at (164, 138) (+142,
		/// +63) and the line picture at (81, 44) (+59, −31). The Rx caption has the same +108
		/// offset from its own button at 204.
		/// </summary>
		public ManEndEndMenu()
		{
			this.Name = "ManEndEndMenu";
			HeadMenu.Text = txt.GetText(txt.ENDTOENDMANMODESSTR);

			fb1.Enabled = true;
			fb2.Enabled = false;
			fb3.Enabled = false;
			fb4.Enabled = false;
			fb5.Enabled = false;
			fb6.Enabled = false;

			fb1.Text = txt.GetText(txt.ESCSTR);
			fb1.Click += new EventHandler(this.fb1_Click);

			//1
			if (!var.options.GFast)
			{
				// VFPackage is checked only when GFast is off. It switches all four corner pairs
				// at once, at y 75 and y 349, between live and grayed.
				if (var.options.VFPackage)
				{
				// The Tx buttons of the corner pairs all open EETX, with arguments 4, 2, 3 and 5.
				// Their partner Rx buttons open NwT, GroupDelay, JFErr and EventC.
				CreateBmButton(22, 75, var.bmbimglist.Images[40], new System.EventHandler(this.bmbutton0_Click));
				CreateBmButton(204, 75, var.bmbimglist.Images[38], new System.EventHandler(this.bmbutton1_Click));
				CreateLabel("l4", 14, txt.NOISEWITHTONESTR, 1, 164, 138);
				CreateLabel("l1", 14, txt.Tx_STR, 0, 130, 99);
				CreateLabel("l2", 14, txt.Rx_STR, 0, 312, 99);
				CreatePicFromFile("pic1", "l1_l1.bmp", 81, 44);


				CreateBmButton(483, 75, var.bmbimglist.Images[41], new System.EventHandler(this.bmbutton2_Click));
				CreateBmButton(665, 75, var.bmbimglist.Images[39], new System.EventHandler(this.bmbutton3_Click));
				CreateLabel("l5", 14, txt.GROUPDELAYDISTSTR, 1, 625, 138);
				CreateLabel("l3", 14, txt.Tx_STR, 0, 591, 99);
				CreateLabel("l4", 14, txt.Rx_STR, 0, 773, 99);
				CreatePicFromFile("pic2", "l1_l1.bmp", 542, 44);


				CreateBmButton(22, 349, var.bmbimglist.Images[40], new System.EventHandler(this.bmbutton6_Click));
				CreateBmButton(204, 349, var.bmbimglist.Images[37], new System.EventHandler(this.bmbutton7_Click));
				CreateLabel("l8", 14, txt.PHASEJITTERSTR, 1, 164, 412);
				CreateLabel("l9", 14, txt.Tx_STR, 0, 130, 373);
				CreateLabel("l11", 14, txt.Rx_STR, 0, 312, 373);
				CreatePicFromFile("pic4", "l1_l1.bmp", 81, 318);


				CreateBmButton(483, 349, var.bmbimglist.Images[40], new System.EventHandler(this.bmbutton8_Click));
				CreateBmButton(665, 349, var.bmbimglist.Images[35], new System.EventHandler(this.bmbutton9_Click));
				CreateLabel("l15", 14, txt.EVENTSSTR, 1, 625, 412);
				CreateLabel("l12", 14, txt.Tx_STR, 0, 591, 373);
				CreateLabel("l13", 14, txt.Rx_STR, 0, 773, 373);
				CreatePicFromFile("pic5", "l1_l1.bmp", 542, 318);
				}
				else
				{
					// The grayed form of each pair draws both button bitmaps, recolors the shared
					// caption and both Tx and Rx captions, and uses the l1_l1s line picture.
					CreatePicFromFile("pic12s", "bmbs\\bmb40s.bmp", 22, 75);
					CreatePicFromFile("pic12s", "bmbs\\bmb38s.bmp", 204, 75);
					Label l1 = CreateLabel("l4", 14, txt.NOISEWITHTONESTR, 1, 164, 138);
					l1.ForeColor = Const.LGRAYLINECOLOR;
					Label l2 = CreateLabel("l1", 14, txt.Tx_STR, 0, 130, 99);
					l2.ForeColor = Const.LGRAYLINECOLOR;
					Label l3 = CreateLabel("l2", 14, txt.Rx_STR, 0, 312, 99);
					l3.ForeColor = Const.LGRAYLINECOLOR;
					CreatePicFromFile("pic1", "l1_l1s.bmp", 81, 44);

					CreatePicFromFile("pic12s", "bmbs\\bmb41s.bmp", 483, 75);
					CreatePicFromFile("pic12s", "bmbs\\bmb39s.bmp", 665, 75);
					Label l4 = CreateLabel("l5", 14, txt.GROUPDELAYDISTSTR, 1, 625, 138);
					l4.ForeColor = Const.LGRAYLINECOLOR;
					Label l5 = CreateLabel("l3", 14, txt.Tx_STR, 0, 591, 99);
					l5.ForeColor = Const.LGRAYLINECOLOR;
					Label l6 = CreateLabel("l4", 14, txt.Rx_STR, 0, 773, 99);
					l6.ForeColor = Const.LGRAYLINECOLOR;
					CreatePicFromFile("pic2", "l1_l1s.bmp", 542, 44);

					CreatePicFromFile("pic12s", "bmbs\\bmb40s.bmp", 22, 349);
					CreatePicFromFile("pic12s", "bmbs\\bmb37s.bmp", 204, 349);
					Label l7 = CreateLabel("l8", 14, txt.PHASEJITTERSTR, 1, 164, 412);
					l7.ForeColor = Const.LGRAYLINECOLOR;
					Label l8 = CreateLabel("l9", 14, txt.Tx_STR, 0, 130, 373);
					l8.ForeColor = Const.LGRAYLINECOLOR;
					Label l9 = CreateLabel("l11", 14, txt.Rx_STR, 0, 312, 373);
					l9.ForeColor = Const.LGRAYLINECOLOR;
					CreatePicFromFile("pic4", "l1_l1s.bmp", 81, 318);


					CreatePicFromFile("pic12s", "bmbs\\bmb40s.bmp", 483, 349);
					CreatePicFromFile("pic12s", "bmbs\\bmb35s.bmp", 665, 349);
					Label l10 = CreateLabel("l15", 14, txt.EVENTSSTR, 1, 625, 412);
					l10.ForeColor = Const.LGRAYLINECOLOR;
					Label l11 = CreateLabel("l12", 14, txt.Tx_STR, 0, 591, 373);
					l11.ForeColor = Const.LGRAYLINECOLOR; 
					Label l12 = CreateLabel("l13", 14, txt.Rx_STR, 0, 773, 373);
					l12.ForeColor = Const.LGRAYLINECOLOR;
					CreatePicFromFile("pic5", "l1_l1s.bmp", 542, 318);
				}
			}

			//2
			if (var.options.Interruption)
			{
				// GFast changes only the image on the middle Tx button, 76 instead of 40. The
				// handler, bmbutton4_Click, is the same in both cases.
				if (var.options.GFast)
				{
					// The middle pair sits at y 212 between the two corner rows. Its Tx button is
					// at x 243, and its Rx button is 182 px further right at 425.
					CreateBmButton(243, 212, var.bmbimglist.Images[76], new System.EventHandler(this.bmbutton4_Click));
				}
				else
				{
					CreateBmButton(243, 212, var.bmbimglist.Images[40], new System.EventHandler(this.bmbutton4_Click));
				}
				CreateBmButton(425, 212, var.bmbimglist.Images[36], new System.EventHandler(this.bmbutton5_Click));
				CreateLabel("l14", 14, txt.INTERRUPTANALSTR, 1, 385, 275);
				CreateLabel("l6", 14, txt.Tx_STR, 0, 351, 236);
				CreateLabel("l7", 14, txt.Rx_STR, 0, 533, 236);
				CreatePicFromFile("pic3", "l1_l1.bmp", 302, 181);
			}
			else
			{
				// Without the Interruption option, the grayed Tx bitmap follows the same GFast
				// choice, bmb76s or bmb40s, as the live button would.
				if (var.options.GFast)
				{
					CreatePicFromFile("pic12s", "bmbs\\bmb76s.bmp", 243, 212);
				}
				else
				{
					CreatePicFromFile("pic12s", "bmbs\\bmb40s.bmp", 243, 212);
				}
				CreatePicFromFile("pic12s", "bmbs\\bmb36s.bmp", 425, 212);
				Label l1 = CreateLabel("l14", 14, txt.INTERRUPTANALSTR, 1, 385, 275);
				l1.ForeColor = Const.LGRAYLINECOLOR;
				Label l2 = CreateLabel("l6", 14, txt.Tx_STR, 0, 351, 236);
				l2.ForeColor = Const.LGRAYLINECOLOR;
				Label l3 = CreateLabel("l7", 14, txt.Rx_STR, 0, 533, 236);
				l3.ForeColor = Const.LGRAYLINECOLOR;
				CreatePicFromFile("pic3", "l1_l1s.bmp", 302, 181);
			}

		}

		/// <summary>
		/// This works the same way as ManSingleEndMenu.fb1_Click: the timer is disposed, then the
		/// form closes with Cancel.
		/// </summary>
		private void fb1_Click(object sender, EventArgs e)
		{
			this.timer1.Dispose();
			this.DialogResult = DialogResult.Cancel;
		}

		#region Кнопки меню
		private void bmbutton0_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			EETX eetx1 = new EETX(4);
			eetx1.ShowDialog();
			eetx1 = null;
		}
		private void bmbutton1_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			NwT nwt1 = new NwT();
			nwt1.ShowDialog();
			nwt1 = null;
		}
		private void bmbutton2_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			EETX eetx1 = new EETX(2);
			eetx1.ShowDialog();
			eetx1 = null;
		}
		private void bmbutton3_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			GroupDelay groupd1 = new GroupDelay();
			groupd1.ShowDialog();
			groupd1 = null;
		}
		private void bmbutton4_Click(object sender, System.EventArgs e)
		{
			// This handler opens EETX with argument 4, the same as bmbutton0_Click. The middle
			// pair and the first corner pair therefore start the same Tx form.
			var.dir_type = 1;
			EETX eetx1 = new EETX(4);
			eetx1.ShowDialog();
			eetx1 = null;
		}
		private void bmbutton5_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			Interruption interrupt = new Interruption();
			interrupt.ShowDialog();
			interrupt = null;
		}
		private void bmbutton6_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			EETX eetx1 = new EETX(3);
			eetx1.ShowDialog();
			eetx1 = null;
		}
		private void bmbutton7_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			JFErr jferr1 = new JFErr();
			jferr1.ShowDialog();
			jferr1 = null;
		}
		private void bmbutton8_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			EETX eetx1 = new EETX(5);
			eetx1.ShowDialog();
			eetx1 = null;
		}
		private void bmbutton9_Click(object sender, System.EventArgs e)
		{
			var.dir_type = 1;
			EventC eventc1 = new EventC();
			eventc1.ShowDialog();
			eventc1 = null;
		}
		#endregion
	}

	/// <summary>
	/// Static holder for one integer value that is shared across the whole program.
	/// </summary>
	public static class BVar
	{
		/// <summary>
		/// The setter accepts any int without checking it, and the value is 0 until something
		/// assigns it.
		/// </summary>
		public static int OffDisable
		{
			get { return _OffDisable; }
			set { _OffDisable = value; }
		}

		private static int _OffDisable;
	}
}
