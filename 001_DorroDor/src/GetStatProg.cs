/*
 * Each of the three MeasForm subclasses does all of its work in its constructor. It sends a
 * command struct with SendMeasCmd, busy-waits until GetMeasRes returns nonzero, and decodes
 * measresbuf with ReadStruct. GetStatusForm copies the device info reply into @var.statusstr and
 * derives the program directory, an identity file, bridge flags and software option flags from it.
 * SetOptForm sends StatusForm.optcmd and reports success in result. GetSlaveStatusForm queries a
 * bridge slave twice and fills @var.slavestatusstr.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace DorroDor
{
	internal class GetStatusForm : MeasForm		
	{
		private CommonForm.cmdstruct      cmd = new CommonForm.cmdstruct();
		private CommonForm.inforesstruct  ir = new CommonForm.inforesstruct();

		public GetStatusForm()
		{
			SendQuery();
		}

		private void SendQuery()
		{
			// Státusz lekérdezés
			@var.setup_statusstr();     
            @var.defoptions();
            cmd.cmd = 9;
            // The size field carries the marshalled length of the whole struct, so the receiver
            // knows how many bytes to read.
            cmd.size = (short)Marshal.SizeOf(cmd);
           
			
			// Lekérdezés küldése a szerverhez             
			SendMeasCmd(cmd);
			
			// Válasz várása
			while (GetMeasRes(ref measresbuf) == 0)
				;

			// Adatok kiolvasása
			ir = ReadStruct<CommonForm.inforesstruct>(measresbuf);
                  
			//Struktúra alakítása 
            @var.statusstr.version = ir.version;
            @var.statusstr.hw = ir.hw;
            @var.statusstr.cal = ir.cal;
			@var.statusstr.name = bytearray_to_string(ir.name);
            @var.statusstr.sernum = bytearray_to_string(ir.sernum);
            @var.statusstr.subver = bytearray_to_string(ir.subver);
            @var.statusstr.cpucard = bytearray_to_string(ir.cpucard);
            @var.statusstr.bridgecard = bytearray_to_string(ir.bridgecard);
            @var.statusstr.levelcard = bytearray_to_string(ir.levelcard);
            @var.statusstr.swver = bytearray_to_string(ir.swver);
            
			// All 12 raw option bytes are kept as chars, including index 11, which is read again
			// below as the local system type.
			for (int l = 0;l < 12; ++l)
                @var.statusstr.swoptions[l] = (char)ir.options[l];

            for (int l = 0;l < 3; ++l)
                @var.statusstr.caldate[l] = ir.caldate[l];
            @var.statusstr.picver = ir.picver;
			// This replaces the swver string copied from the reply a few lines above with the
			// locally reported version.
			@var.statusstr.swver = MainForm.getswversion(false);
					 
           	SendWMessage(0);

			//Program és hardver típus
			//Mérőcsatolókártya és típus beállítás
			
			String ident2="";
			
            // Bit 1 and bit 2 of hw are tested independently. If both are set, the second test
            // wins and ELQ200 is selected. If neither is set, ident2 stays empty and ProgDir and
            // GFast keep their previous values.
            if ((@var.statusstr.hw & 2) == 2)
			{
				ident2 =Const.TALRIVIO35STR;
				@var.ProgDir=@"\TALRIVIO35";
				@var.options.GFast = false;
			}
            if ((@var.statusstr.hw & 4) == 4)
			{
				ident2 = Const.ELQ200STR;
				@var.ProgDir = @"\ELQ200";
				@var.options.GFast = true;
			}

            // The identity file is kept in sync with ident2. A first line that differs is deleted,
            // and an empty file makes ReadLine return null, which also differs. A new file is then
            // written only when ident2 is non-empty.
            if (System.IO.File.Exists(@"\FlashDisk\CalData\Ident.txt"))
			{
                string buf;
                using (StreamReader read = new StreamReader(@"\FlashDisk\CalData\Ident.txt"))
                {
                     buf = read.ReadLine(); 
                }
				if (buf != ident2)
					System.IO.File.Delete(@"\FlashDisk\CalData\Ident.txt");
			}
			if (! System.IO.File.Exists(@"\FlashDisk\CalData\Ident.txt"))
			{
                if(ident2 != "")
                    using (StreamWriter write = new StreamWriter(@"\FlashDisk\CalData\Ident.txt"))
                    {
                        write.Write(ident2);
                    }
			}

			//Hardver opciók
            if ((@var.statusstr.hw & 0x01) == 0x01)
			{
				@var.options.ActiveBridge = true; 
				@var.options.PassiveBridge = false;
                // A bridge card name whose last character is "p" or "P" marks the bridge as
                // passive. Without hw bit 0, both flags are cleared.
                if (@var.statusstr.bridgecard.Length > 0)
                    if (@var.statusstr.bridgecard.Substring(@var.statusstr.bridgecard.Length - 1).ToUpper() == "P")
                        @var.options.PassiveBridge = true;
			}
			else
			{
				@var.options.ActiveBridge = false;
				@var.options.PassiveBridge = false;
			}

			//Software opciók
			@var.options.Selt = GetOpt(257);
			@var.options.Spectrogram = GetOpt(260);
			@var.options.VFPackage = GetOpt(272);
			@var.options.SpectralTrace = GetOpt(264);
			@var.options.Vectoring = GetOpt(258);
			@var.options.LoadedCables = GetOpt(288);
			@var.options.MSCables = GetOpt(320);
			@var.options.Interruption = GetOpt(384);
			// The raw byte is cast directly to the enum. Any value not named in the switch falls
			// to the default branch.
			@var.options.LocalSystems = (@var.LocalSystemsType)ir.options[11];
			switch (@var.options.LocalSystems)
			{
				case @var.LocalSystemsType.DT:
					@var.options.LocalSystemName = "DT ";
					@var.options.TypeOfMainmenu = @var.MainMenuType.Normal;
					break;
				case @var.LocalSystemsType.TI:
					@var.options.LocalSystemName = "TI ";
					@var.options.TypeOfMainmenu = @var.MainMenuType.TI;
					break;
				case @var.LocalSystemsType.None:
				default:
					@var.options.LocalSystemName = "";
					@var.options.TypeOfMainmenu = @var.MainMenuType.Normal;
					break;
			}

		}

		private bool GetOpt(int optioncode)
		{
			// The option code packs a byte index into ir.options in its high byte and a bit mask
			// in its low byte. For example, 260 = 0x104 tests ir.options[1] & 0x04, and 384 =
			// 0x180 tests ir.options[1] & 0x80.
			return ((ir.options[optioncode >> 8] & (optioncode & 0xff)) != 0);
		}
	}



	/// <summary>
	/// Option mezők beállítása
	/// </summary>
	internal class SetOptForm : MeasForm		
	{
		public bool result = false;
		private CommonForm.optresstruct      or = new CommonForm.optresstruct();

		public SetOptForm()
		{
			SendQuery();
		}

		private void SendQuery()
		{
			// Opció beállítás küldése a szerverhez             
			SendMeasCmd(StatusForm.optcmd);
			
			// Válasz várása
			while (GetMeasRes(ref measresbuf) == 0)
				;

			// Adatok kiolvasása
			or = ReadStruct<CommonForm.optresstruct>(measresbuf);

			// A flag of 0 in the reply means the options were accepted. Any other value leaves
			// result false.
			if (or.flag == 0) 
				this.result = true;
			else
				this.result = false;
		}
	}
 

	internal class GetSlaveStatusForm : MeasForm		
	{
		public short                              retcode;
		private CommonForm.bridgeslavecmdstruct      cmd = new CommonForm.bridgeslavecmdstruct();
		private CommonForm.ecfl30sinforesstruct   eir = new CommonForm.ecfl30sinforesstruct();

		public GetSlaveStatusForm()
		{
			SendQuery();
		}

		private void SendQuery()
		{
			@var.setup_slavestatusstr();     
			// Bridge slave parancs  lekérdezés 
			cmd.size   = (short)Marshal.SizeOf(cmd);
			cmd.cmd    = 5;
			cmd.sn     = 0x00;
			cmd.type   = 0x02;  //ECFL30
			cmd.scmd   = 12;
			cmd.stime  = 0;

			// Lekérdezés küldése a kliensnek             
			SendMeasCmd(cmd);
			// Válasz várása
			while (GetMeasRes(ref measresbuf) == 0)
				;

			// Adatok kiolvasása
			eir= ReadStruct<CommonForm.ecfl30sinforesstruct>(measresbuf);
			// Only a flag of exactly 1 stops here, with retcode 1 and no battery query. Other
			// values continue to the second query.
			if (eir.flag == 1)  //hiba
			{
				SendWMessage(0);	
				retcode = 1; 
				return;
			}
			@var.slavestatusstr.sernum = bytearray_to_string(eir.sernum);
			@var.slavestatusstr.swver = eir.swver;
			for (int l = 0;l < 3; ++l)
				@var.slavestatusstr.caldate[l] = eir.caldate[l];

			SendWMessage(0);

			// The same command struct is reused with only the sub-command changed. The reply uses
			// the same layout, but only batt is taken from it.
			cmd.scmd   = 13;

			// Lekérdezés küldése a kliensnek             
			SendMeasCmd(cmd);
			// Válasz várása
			while (GetMeasRes(ref measresbuf) == 0)
				;

			// Adatok kiolvasása
			eir = ReadStruct<CommonForm.ecfl30sinforesstruct>(measresbuf);
			//Struktúra alakítása
			@var.slavestatusstr.batt = eir.batt;

			SendWMessage(0);  
			// A retcode of 2 means both slave queries completed.
			retcode = 2;
		}
	}


}
