/*
 * Declares the handler signature for events carrying MessageEventArgs.
 */
namespace antlr.debug {
public delegate void MessageEventHandler(object sender, MessageEventArgs e);
}
