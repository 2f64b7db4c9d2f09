/*
 * Declares a void event-handler delegate taking a sender and EventArgs.
 */
using System;

namespace DraleNex.UI.Main
{
    public delegate void ConnectedHandler(object sender, EventArgs e);
}
