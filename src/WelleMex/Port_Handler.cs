/*
 * Dispatches messages posted to the port's Handler: state changes in What 1 with the state in
 * Arg1, a timer reset in What 2, and text in What 16. Each case forwards a result upward through
 * myservice.SendMessageUp and starts or stops the service timer.
 */
using System;
using System.Text;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Util;
using Java.Lang;
using Java.Util;
using IXBENEX.Droid;
using Object = System.Object;
using Thread = System.Threading.Thread;
using Timer = System.Threading.Timer;

namespace WelleMex
{
    public partial class Port
    {
        partial class MyHandler : Handler
        {
            public override void HandleMessage(Message msg)
            {
                int what = msg.What;
                switch (what)
                {
                    case 1:
                        switch (msg.Arg1)
                        {
                            // Arg1 2: after a successful version query, a version below
                            // MainActivity.fw sets BSL_mode; e.g. 1.2 against 1.3 compares lower.
                            // On failure, TestPortBSL supplies the error text, and nothing is
                            // reported if it returns null.
                            case 2:
                                string Error_Mess = null;
                                Enums.Err_port get_bl = myservice.Get_Version_GARLATOR();
                                if (get_bl != Enums.Err_port.Err_No)
                                {
                                    Error_Mess = myservice.TestPortBSL();
                                }
                                else
                                {
                                    Version Current = new Version(GARLATOR_Info.Major, GARLATOR_Info.Minor);
                                    if (Current < MainActivity.fw)
                                        GARLATOR_Info.BSL_mode = true;
                                }

                                if (get_bl == Enums.Err_port.Err_No || Error_Mess != null)
                                    myservice.SendMessageUp(2, 2, -1, Error_Mess);

                                // The timer starts only when the version query succeeded.
                                if (get_bl == Enums.Err_port.Err_No)
                                    myservice.StartTimer(true);

                                break;
                            case 1:
                                myservice.GARLATOR_info.ClearBPIinfo();
                                myservice.SendMessageUp(2, 1, -1, null);
                                myservice.StartTimer(false);
                                break;
                            case 0:
                                myservice.GARLATOR_info.ClearBPIinfo();
                                myservice.SendMessageUp(2, 0, -1, null);
                                myservice.StartTimer(false);
                                break;
                            // Any other state also raises connect_fail_flag, then reports state 0.
                            default:
                                myservice.GARLATOR_info.ClearBPIinfo();
                                connect_fail_flag = true;
                                myservice.SendMessageUp(2, 0, -1, null);
                                myservice.StartTimer(false);
                                break;
                        }

                        break;
                    case 2:
                        reset_timer = true;
                        break;
                    case 16:
                        // Forwards the string stored under the key Message upward as a type-1
                        // message.
                        string str = msg.Data.GetString(Message);
                        myservice.SendMessageUp(1, 0, 0, str);
                        break;
                }
            }
        }
    }
}
