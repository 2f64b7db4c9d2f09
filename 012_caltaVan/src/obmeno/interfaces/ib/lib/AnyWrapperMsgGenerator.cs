/*
 * Static helpers that turn connection-closed and error callbacks into log text.
 */
using System;
using obmeno.interfaces.ib.lib;

namespace obmeno.interfaces.ib.lib {
    public class AnyWrapperMsgGenerator {
        public static String connectionClosed() {
            return "Connection Closed";
        }

        public static String error(Exception ex) {
            return "Error - " + ex;
        }

        public static String error(String str) {
            return str;
        }

        public static String error(int id, int errorCode, String errorMsg) {
            // Joins id, code and message with " | ", so 5, 200 and "x" give "5 | 200 | x".
            String err = id.ToString() + " | " + errorCode + " | " + errorMsg;
            return err;
        }
    }
}
