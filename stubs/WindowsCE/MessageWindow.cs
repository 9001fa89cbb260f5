// Stand-in for the Windows CE assembly Microsoft.WindowsCE.Forms (.NET Compact Framework):
// MessageWindow, with only the members the program uses. A MessageWindow gets the messages posted
// to its Hwnd, from managed code (PostMessage) or from native code through the coredll stand-in
// (libcoredll.so: PostMessage hands each message to the sink set by SetMessageSink), and runs
// WndProc for them later on the thread that created it, never inside the posting call.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public class MessageWindow
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void MessageSink(IntPtr hwnd, int msg, int wparam, int lparam);

        [DllImport("coredll.dll")]
        private static extern void SetMessageSink(MessageSink sink);

        /// <summary>
        /// Hwnd to window. The references are weak so that a window left behind by a closed form
        /// does not keep the form alive.
        /// </summary>
        private static readonly Dictionary<IntPtr, WeakReference> windows = new Dictionary<IntPtr, WeakReference>();
        private static int lastHwnd;
        /// <summary>
        /// Held here for the life of the process, because native code keeps the pointer to it.
        /// </summary>
        private static MessageSink sink;
        /// <summary>
        /// One hidden control per thread carries the calls back to that thread.
        /// </summary>
        [ThreadStatic]
        private static Control threadInvoker;

        private readonly IntPtr hwnd;
        private readonly Control invoker;

        public MessageWindow()
        {
            lock (windows)
            {
                if (sink == null)
                {
                    sink = new MessageSink(NativePost);
                    // Without libcoredll only managed posts arrive.
                    try { SetMessageSink(sink); }
                    catch (DllNotFoundException) { }
                }
                lastHwnd++;
                hwnd = (IntPtr)lastHwnd;
                windows[hwnd] = new WeakReference(this);
            }
            if (threadInvoker == null)
            {
                threadInvoker = new Control();
                threadInvoker.Visible = false;
                // BeginInvoke needs the window handle, made here on the creating thread.
                IntPtr h = threadInvoker.Handle;
            }
            invoker = threadInvoker;
        }

        public IntPtr Hwnd
        {
            get { return hwnd; }
        }

        protected virtual void WndProc(ref Message m)
        {
        }

        /// <summary>
        /// Queues m for the window named by m.HWnd and returns at once. A message for a window that
        /// no longer exists is dropped.
        /// </summary>
        public static void PostMessage(ref Message m)
        {
            Post(m);
        }

        private static void NativePost(IntPtr hwnd, int msg, int wparam, int lparam)
        {
            Post(Message.Create(hwnd, msg, (IntPtr)wparam, (IntPtr)lparam));
        }

        private static void Post(Message m)
        {
            MessageWindow w = null;
            WeakReference r;
            lock (windows)
            {
                if (windows.TryGetValue(m.HWnd, out r)) w = (MessageWindow)r.Target;
            }
            if (w == null) return;
            w.invoker.BeginInvoke((MethodInvoker)delegate { w.WndProc(ref m); });
        }
    }
}
