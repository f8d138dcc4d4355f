/*
 * Copies a native buffer sent with a registered window message and shows it in the text box given
 * at construction. The upper 16 bits of WParam hold a kind code, the lower 16 bits a byte count,
 * and LParam points at the bytes. Every message, matched or not, is then passed on to the base
 * handler.
 */
using System;
using System.Text;
using Microsoft.WindowsCE.Forms;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Project
{
    public class MyMessageWindow : MessageWindow
    {
        private TextBox textBox;

        const int DATA = 0x44;       
        const int STATUS_ANSWER = 0x53;

        [DllImport("coredll.dll")]
        public static extern uint RegisterWindowMessage(string message);
        uint UWM_RECEIVE_DATA = RegisterWindowMessage("WOOSIM_PRT_OK");

        public MyMessageWindow(TextBox tBox)
        {
            textBox = tBox;
        }

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
        {           
            if (msg.Msg == UWM_RECEIVE_DATA)
            {               
                int iLength, iKind;
                String strRecv = null;
                byte[] data;

                // For example, WParam 0x00440005 gives kind 0x44 and length 5.
                iKind = (msg.WParam.ToInt32() >> 16);
                iLength = msg.WParam.ToInt32() & 0xFFFF;

                // A null pointer forces the length to zero, so nothing is copied and the array is
                // empty.
                if (msg.LParam == IntPtr.Zero)
                {
                    iLength = 0;
                }

                data = new byte[iLength];
                if (iLength > 0)
                {
                    Marshal.Copy(msg.LParam, data, 0, iLength);
                }

                switch (iKind)
                {
                    case DATA:
                        strRecv = String.Format("Receive {0} bytes\r\n\r\n", iLength);
                        strRecv += Encoding.Default.GetString(data, 0, iLength);
                        break;

                    case STATUS_ANSWER:
                        if (data.Length > 0)
                        {
                            // Only the first byte is shown, in uppercase hex without padding, so
                            // 0x0A shows as "A".
                            strRecv = String.Format("{0:X}", data[0]);
                        }
                        break;

                    default:
                        break;
                }
                // An unknown kind, or a status message with no bytes, leaves strRecv null, which
                // empties the box.
                textBox.Text = strRecv;
            }
            base.WndProc(ref msg);
        }
    }
}
