/*
 * Shows seven fields of AutoTestData.measMasterDevInfo as labels on a measurement form, one field
 * per row. Each field is a byte array; its first 16 bytes are decoded as UTF-8, or a short
 * numbered placeholder is shown when the first byte is zero.
 */
using System.Text;
using System.Windows.Forms;
using DorroDor;

namespace DorroDor
{
    internal class DevInfo : MeasForm
    {
        public DevInfo()
        {
            string str;
            // A zero first byte marks an empty field. Decoding reads exactly 16 bytes, so the
            // array must hold at least that many. Zero bytes inside those 16 decode as NUL
            // characters and stay in the label text.
            if (AutoTestData.measMasterDevInfo.name[0] != 0)
                str = Encoding.UTF8.GetString(AutoTestData.measMasterDevInfo.name, 0, 16);
            else
                str = " 1";
            // The last argument steps by 20 for each field, from 70 here to 190 for options, so
            // the labels stack in order.
            CreateLabel1("n", 14, "Name : " + str, 0, 70, 70);

            if (AutoTestData.measMasterDevInfo.sernum[0] != 0)
                str = Encoding.UTF8.GetString(AutoTestData.measMasterDevInfo.sernum, 0, 16);
            else
                str = " 2";
            CreateLabel1("s", 14, "sernum : " + str, 0, 70, 90);

            if (AutoTestData.measMasterDevInfo.subver[0] != 0)
                str = Encoding.UTF8.GetString(AutoTestData.measMasterDevInfo.subver, 0, 16);
            else
                str = " 3";
            CreateLabel1("n", 14, "subver : " + str, 0, 70, 110);

            if (AutoTestData.measMasterDevInfo.cpucard[0] != 0)
                str = Encoding.UTF8.GetString(AutoTestData.measMasterDevInfo.cpucard, 0, 16);
            else
                str = " 4";
            CreateLabel1("n", 14, "cpucard : " + str, 0, 70, 130);

            if (AutoTestData.measMasterDevInfo.bridgecard[0] != 0)
                str = Encoding.UTF8.GetString(AutoTestData.measMasterDevInfo.bridgecard, 0, 16);
            else
                str = " 5";
            CreateLabel1("n", 14, "bridgecard : " + str, 0, 70, 150);

            if (AutoTestData.measMasterDevInfo.levelcard[0] != 0)
                str = Encoding.UTF8.GetString(AutoTestData.measMasterDevInfo.levelcard, 0, 16);
            else
                str = " 6";
            CreateLabel1("n", 14, "levelcard : " + str, 0, 70, 170);

            if (AutoTestData.measMasterDevInfo.options[0] != 0)
                str = Encoding.UTF8.GetString(AutoTestData.measMasterDevInfo.options, 0, 16);
            else
                str = " 7";
            // The options field is the last row. A new field would follow the same pattern with a
            // last argument of 210.
            CreateLabel1("n", 14, "options : " + str, 0, 70, 190);
        }
    }
}
