/*
 * Receives window messages from outside the managed code and forwards two message codes to the
 * owning CommonForm. WParam and LParam are cast to int and passed through to the form's handlers.
 */
using Microsoft.WindowsCE.Forms;
namespace DorroDor
{
    public class MsgWindow : MessageWindow
    {
        private CommonForm msgform;
        public MsgWindow(CommonForm msgform)
        {
            this.msgform = msgform;
        }

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
        {
            switch (msg.Msg)
            {

                case 0x8000:
                    msgform.RespondToMessage((int)msg.WParam, (int)msg.LParam);
                    break;
                case 0x8001:
                    msgform.RespondToMessage2((int)msg.WParam, (int)msg.LParam);
                    break;
            }
            // Every message, handled or not, is passed on to the base handler after the switch.
            base.WndProc(ref msg);
        }
    }
}
