/*
 * Declares the callback signature for reporting progress with ProgressEventArgs.
 */
namespace Wastecheck
{
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs args);
}
