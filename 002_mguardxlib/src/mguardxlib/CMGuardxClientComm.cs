/*
 * Every public method goes through SendCommand, which writes the request header and the method's
 * own fields with a BinaryWriter, then reads the return value and message; the method reads its
 * payload from the reader handed back and closes it. Fields travel in BinaryWriter's format: an
 * int or uint as four little-endian bytes, a bool as one byte, and a string as a 7-bit-encoded
 * length followed by UTF-8 bytes. The field order on both sides must therefore match exactly, or
 * every later read shifts.
 */
using System;
using System.IO;
using System.IO.Pipes;

namespace mguardxlib
{
    /// <summary>
    /// Sends commands to the local scanning service over its named pipe. Each call opens the pipe,
    /// writes one request (the application type, the command name and its arguments) and reads one
    /// reply (the service's return value, then the values asked for). When the service can't be
    /// reached, a call returns RV_PIPEIO_ERROR and leaves the ref values as they were.
    /// </summary>
    public class CMGuardxClientComm
    {
        /// <summary>
        /// NamedPipeClientStream joins m_hostName and this name into the path
        /// \\host\pipe\guardxservice; a host of "." is the local machine.
        /// </summary>
        public const string PipeName = "guardxservice";
        /// <summary>
        /// In milliseconds: Connect throws TimeoutException after 1.5 seconds, which SendCommand
        /// turns into RV_PIPEIO_ERROR.
        /// </summary>
        const int ConnectTimeout = 1500;

        uint m_applicationType;
        string m_hostName;

        public CMGuardxClientComm(uint applicationType, string hostName)
        {
            m_applicationType = applicationType;
            m_hostName = hostName;
        }

        /// <summary>
        /// The payload is six bools and five ints read in this order, 6 × 1 + 5 × 4 = 26 bytes
        /// after the header.
        /// </summary>
        public CMReturnMessage GetMAPISettingsCommand(ref bool saveToQuarantine, ref bool scanEmail, ref bool showScanWindow, ref int buildNr,
                                                      ref int vdbDate, ref int disclaimerReceived, ref int disclaimerSent, ref bool spamCheck,
                                                      ref int spamAction, ref bool closeWindow, ref bool scanningAllowed)
        {
            BinaryReader reply;
            CMReturnMessage ret = SendCommand("GetMAPISettings", delegate (BinaryWriter request) { }, out reply);
            if (reply != null)
            {
                saveToQuarantine = reply.ReadBoolean();
                scanEmail = reply.ReadBoolean();
                showScanWindow = reply.ReadBoolean();
                buildNr = reply.ReadInt32();
                vdbDate = reply.ReadInt32();
                disclaimerReceived = reply.ReadInt32();
                disclaimerSent = reply.ReadInt32();
                spamCheck = reply.ReadBoolean();
                spamAction = reply.ReadInt32();
                closeWindow = reply.ReadBoolean();
                scanningAllowed = reply.ReadBoolean();
                // Closing the reader also closes the pipe beneath it, since the reader was not
                // built with leaveOpen.
                reply.Close();
            }
            return ret;
        }

        public CMReturnMessage GetSpecificationValueCommand(ref string productName, ref string productType, ref string productSubType, ref string contactWebshop,
                                                            ref string contactAdress, ref string contactPhone, ref string contactHomepage, ref string contactOffice,
                                                            ref string contactCost, ref string contactMail, ref string contactName, ref string contactVirushotline,
                                                            ref string analysisLab, ref string licenseRequiredPageUrl, ref string virusFoundPageUrl, ref string productDisplayName,
                                                            ref bool isScanningAllowedWithoutLicense, ref bool isRightToLeft)
        {
            BinaryReader reply;
            CMReturnMessage ret = SendCommand("GetSpecificationValue", delegate (BinaryWriter request) { }, out reply);
            if (reply != null)
            {
                // These reads run after SendCommand has returned, outside its catch, so a reply
                // cut short throws EndOfStreamException to the caller instead of yielding
                // RV_PIPEIO_ERROR.
                productName = reply.ReadString();
                productType = reply.ReadString();
                productSubType = reply.ReadString();
                contactWebshop = reply.ReadString();
                contactAdress = reply.ReadString();
                contactPhone = reply.ReadString();
                contactHomepage = reply.ReadString();
                contactOffice = reply.ReadString();
                contactCost = reply.ReadString();
                contactMail = reply.ReadString();
                contactName = reply.ReadString();
                contactVirushotline = reply.ReadString();
                analysisLab = reply.ReadString();
                licenseRequiredPageUrl = reply.ReadString();
                virusFoundPageUrl = reply.ReadString();
                productDisplayName = reply.ReadString();
                isScanningAllowedWithoutLicense = reply.ReadBoolean();
                isRightToLeft = reply.ReadBoolean();
                reply.Close();
            }
            return ret;
        }

        /// <summary>
        /// Scans the first length bytes of an attachment.
        /// </summary>
        public CMReturnMessage ScanEmailCommand(string fileName, string from, string subject, byte[] data, int length, ref bool virusFound)
        {
            BinaryReader reply;
            CMReturnMessage ret = SendCommand("ScanEmail", delegate (BinaryWriter request)
            {
                // BinaryWriter.Write(string) throws on null, so a missing name, sender or subject
                // goes as an empty string.
                request.Write(fileName ?? "");
                request.Write(from ?? "");
                request.Write(subject ?? "");
                // The count goes ahead of the bytes so the service knows how many follow: with a
                // 10-byte array and length 4, it sends the int 4 and then the first 4 bytes. A
                // length above data.Length throws ArgumentException, which SendCommand does not
                // catch.
                request.Write(length);
                request.Write(data, 0, length);
            }, out reply);
            if (reply != null)
            {
                virusFound = reply.ReadBoolean();
                reply.Close();
            }
            return ret;
        }

        /// <summary>
        /// The spam value is the service's score: 0 no spam, 1 possible spam, 2 or more spam.
        /// </summary>
        public CMReturnMessage ScanSpamCommand(string header, string textBody, string htmlBody, string subject, string from, string to, int msgId, ref int spamValue)
        {
            BinaryReader reply;
            CMReturnMessage ret = SendCommand("ScanSpam", delegate (BinaryWriter request)
            {
                request.Write(header ?? "");
                request.Write(textBody ?? "");
                request.Write(htmlBody ?? "");
                request.Write(subject ?? "");
                request.Write(from ?? "");
                request.Write(to ?? "");
                request.Write(msgId);
            }, out reply);
            if (reply != null)
            {
                spamValue = reply.ReadInt32();
                reply.Close();
            }
            return ret;
        }

        /// <summary>
        /// The return message is dropped, so a failure to log is silent.
        /// </summary>
        public void Log(uint dwType, string LogTxt)
        {
            BinaryReader reply;
            SendCommand("Log", delegate (BinaryWriter request)
            {
                request.Write(dwType);
                request.Write(LogTxt ?? "");
            }, out reply);
            if (reply != null)
                reply.Close();
        }

        /// <summary>
        /// The reply is handed on only when the service answered RV_OK; otherwise it is null.
        /// </summary>
        CMReturnMessage SendCommand(string command, Action<BinaryWriter> writeArguments, out BinaryReader reply)
        {
            // Cleared first so that every path other than RV_OK hands back null.
            reply = null;
            NamedPipeClientStream pipe = new NamedPipeClientStream(m_hostName, PipeName, PipeDirection.InOut);
            try
            {
                pipe.Connect(ConnectTimeout);
                BinaryWriter request = new BinaryWriter(pipe);
                // Every request starts with the application type, then the command name, then the
                // command's own fields.
                request.Write(m_applicationType);
                request.Write(command);
                writeArguments(request);
                request.Flush();

                BinaryReader answer = new BinaryReader(pipe);
                CMStdReturnValue value = (CMStdReturnValue)answer.ReadInt32();
                string message = answer.ReadString();
                // On RV_OK the open pipe passes to the caller inside the reader, and the caller
                // must Close it. On any other value the pipe is disposed here and only the message
                // goes back.
                if (value == CMStdReturnValue.RV_OK)
                    reply = answer;
                else
                    pipe.Dispose();
                return new CMReturnMessage(value, message);
            }
            catch (Exception e) when (e is IOException || e is TimeoutException || e is UnauthorizedAccessException)
            {
                pipe.Dispose();
                return new CMReturnMessage(CMStdReturnValue.RV_PIPEIO_ERROR, e.Message);
            }
        }
    }
}
