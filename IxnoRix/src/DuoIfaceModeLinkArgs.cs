/*
 * Packages a link command with its own copy of a byte range taken from a caller's buffer.
 */
using System;

namespace IxnoRix
{
    /// <summary>
    /// Commands provided by link to calling code
    /// </summary>
    public class DuoIfaceModeLinkArgs
    {
        public enum LinkInterfaceCommand
        {
            DisplayString = 0,
            None = -1
        }
        public LinkInterfaceCommand Command = LinkInterfaceCommand.None;
        public byte[] ArgsBuffer = null;
        public DuoIfaceModeLinkArgs(LinkInterfaceCommand command, byte[] buffer, int offset, int size)
        {
            Command = command;
            ArgsBuffer = new byte[size];
            // Copies size bytes starting at offset, so later changes to the source buffer leave
            // ArgsBuffer unchanged.
            Array.Copy(buffer, offset, ArgsBuffer, 0, size);
        }
    }
}
