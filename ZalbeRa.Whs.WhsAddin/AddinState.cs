/*
 * Declares the three states the add-in can report: undefined, Windows service not running, and
 * ready.
 */
using Microsoft.HomeServer.Common.Client;
using ZalbeRa.Whs.Contracts;
using System.Windows.Forms;
using Instances.Contracts;

namespace ZalbeRa.Whs.WhsAddin
{
    public enum AddinState
    {
        Undefined,
        WindowsServiceNotRunning,
        Ready
    }
}
