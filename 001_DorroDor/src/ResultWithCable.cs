/*
 * Stores the cable description alongside a result file and reads it back for display.
 * save_cable_to_result writes Cable.MeasuredCable and then the records for its cable kind.
 * load_cable_from_result reads them in the same order into the Saved_ fields. ReadOnlyCableDat
 * shows the saved records by swapping them into the shared Cable globals while the dialog is open,
 * then putting the live ones back.
 */
namespace DorroDor
{
	static class ResultWithCable
	{
		public static Cable.MeasuredCableStruct Saved_MeasuredCable = new Cable.MeasuredCableStruct();
		public static Cable.CableDatStruct Saved_ActCable = new Cable.CableDatStruct();
		/// <summary>
		/// Ten entries, matching the ten sections written and read for a multi-section cable.
		/// </summary>
		public static Cable.MultiSectionCableDatStruct[] Saved_MultiSectionCable = new Cable.MultiSectionCableDatStruct[10];
		public static Cable.LoadedCableDatStruct Saved_LoadedCable = new Cable.LoadedCableDatStruct();

		/// <summary>
		/// Returns 1 on success and 0 as soon as any write returns 0. BVar.OffDisable is held at 1
		/// during the writes and reset to 0 on every exit path. A cable kind not listed below
		/// writes only the header record.
		/// </summary>
		public static int save_cable_to_result(string dir, string filename, bool flag)
		{
			BVar.OffDisable = 1;

			if (FileIO.WriteStructToFile(Cable.MeasuredCable, dir, filename, 1, flag) == 0)
			{
				BVar.OffDisable = 0;
				return (0);
			}

			switch (Cable.MeasuredCable.MeasuredCableType)
			{
				case Cable.MeasuredCableType.ActCable:
					if (FileIO.WriteStructToFile(Cable.ActCable, dir, filename, 1, flag) == 0)
					{
						BVar.OffDisable = 0;
						return (0);
					}
					break;
				case Cable.MeasuredCableType.MultiSectionCable:
					for (int Section = 0; Section < 10; Section++)
					{
						if (FileIO.WriteStructToFile(Cable.ActMultiSectionCable[Section], dir, filename, 1, flag) == 0)
						{
							BVar.OffDisable = 0;
							return (0);
						}
					}
					break;
				case Cable.MeasuredCableType.LoadedCable:
					if (FileIO.WriteStructToFile(Cable.ActLoadedCable, dir, filename, 1, flag) == 0)
					{
						BVar.OffDisable = 0;
						return (0);
					}
					break;
			}

			BVar.OffDisable = 0;
			return (1);
		}



		/// <summary>
		/// Reads from pos onward and returns how far it advanced, which is the sum of the counts
		/// ReadStructFromFile returns. For example, with 20 for the header and 60 for a single
		/// cable, pos 100 ends at 180 and 80 is returned. A result of 0 means a read failed, and by
		/// then Saved_MeasuredCable may already be replaced.
		/// </summary>
		public static int load_cable_from_result(string dir, string filename, int pos, bool flag)
		{
			int ret = 0;
			int fpos = pos;


			Cable.MeasuredCableStruct mcs = new Cable.MeasuredCableStruct();
			ret = FileIO.ReadStructFromFile(out mcs, dir, filename, fpos, flag);
			if (ret == 0)
			{
				return (0);
			}
			fpos += ret;

			Saved_MeasuredCable = mcs;


			switch (Saved_MeasuredCable.MeasuredCableType)
			{
				case Cable.MeasuredCableType.ActCable:
					Cable.CableDatStruct acs = new Cable.CableDatStruct();
					ret = FileIO.ReadStructFromFile(out acs, dir, filename, fpos, flag);
					if (ret == 0)
					{
						return (0);
					}
					fpos += ret;

					Saved_ActCable = acs;

					break;
				case Cable.MeasuredCableType.MultiSectionCable:
					Cable.MultiSectionCableDatStruct mss = new Cable.MultiSectionCableDatStruct();
					for (int Section = 0; Section < 10; Section++)
					{
						ret = FileIO.ReadStructFromFile(out mss, dir, filename, fpos, flag);
						if (ret == 0)
						{
							return (0);
						}
						fpos += ret;
						Saved_MultiSectionCable[Section] = mss;
					}
					break;
				case Cable.MeasuredCableType.LoadedCable:
					Cable.LoadedCableDatStruct lcs = new Cable.LoadedCableDatStruct();
					ret = FileIO.ReadStructFromFile(out lcs, dir, filename, fpos, flag);
					if (ret == 0)
					{
						return (0);
					}
					fpos += ret;
					Saved_LoadedCable = lcs;
					break;
			}

			return (fpos - pos);
		}


		/// <summary>
		/// Swapping in Saved_MeasuredCable makes the screens read the saved temperature and cable
		/// kind. The live records are restored after each dialog closes, with MeasuredCable
		/// restored last. For a single cable only MeasuredCable is swapped, since Saved_ActCable is
		/// handed to CableDatShow directly.
		/// </summary>
		public static void ReadOnlyCableDat()
		{
			Cable.MeasuredCableStruct backup_mcs = new Cable.MeasuredCableStruct();
			backup_mcs = Cable.MeasuredCable;
			Cable.MeasuredCable = Saved_MeasuredCable;
			switch (Cable.MeasuredCable.MeasuredCableType)
			{
				case Cable.MeasuredCableType.ActCable:
					// With editable, tempeditable and cablebutton all false, the form offers
					// neither the save key nor the library key.
					CableDatShow cd = new CableDatShow(Saved_ActCable, false, false, false);
					cd.ShowDialog();
					cd = null;
					break;

				case Cable.MeasuredCableType.MultiSectionCable:
					Cable.MultiSectionCableDatStruct[] backup_mscs = new Cable.MultiSectionCableDatStruct[10];
					int Section = 0;
					for (; Section < 10; Section++)
					{
						backup_mscs[Section] = Cable.ActMultiSectionCable[Section];
						Cable.ActMultiSectionCable[Section] = Saved_MultiSectionCable[Section];
					}
					MultiSectionCable mcb = new MultiSectionCable(false);
					mcb.ShowDialog();
					mcb = null;
					for (Section = 0; Section < 10; Section++)
					{
						Cable.ActMultiSectionCable[Section] = backup_mscs[Section];
					}
					break;

				case Cable.MeasuredCableType.LoadedCable:
					Cable.LoadedCableDatStruct backup_lcs = new Cable.LoadedCableDatStruct();
					backup_lcs = Cable.ActLoadedCable;
					Cable.ActLoadedCable = Saved_LoadedCable;
					LoadedCable cb = new LoadedCable(false);
					cb.ShowDialog();
					cb = null;
					Cable.ActLoadedCable = backup_lcs;
					break;
			}
			Cable.MeasuredCable = backup_mcs;

		}
	}

}
