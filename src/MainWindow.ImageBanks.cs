/*
 * Moves image files between the PC and the two image banks of a board over HID reports, and shows
 * the board's status. Button handlers and the helpers SendImage, RequestUpload, SelectBank,
 * iHHSRequestStatus and iHHSResetFPGA stage a control request in iHHSControlOutputReport, set
 * usbState where a transfer starts, and raise WRITE_CONTROL_REPORT. HandleControlMessage then
 * reacts to each control input report by its code. For a download, ACKs and checksum replies step
 * through bank select, a 4 KB header and DMA-sized image blocks, with each block checked by a
 * running 16-bit checksum. Uploads for read or verify pull one chunk per ACK. The transfer state
 * lives in fields shared by both banks, such as usbState, DownloadBankSelector, BytesToDMA,
 * TotalNumberOfBytesToMove, usbBytesMoved and DMABlock, so a new request overwrites the state of
 * any transfer underway.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using DDSDeclarations;



namespace iHHSApplication
{
    public partial class MainWindow : Window
    {
        // The board's image transfer message codes, as DDS.cs declares them.
        private const byte iHHSControlReportID = 0;
        /// <summary>
        /// Image reports also use report ID 0. Byte 0 of iHHSImageOutputReport holds it and the
        /// payload starts at byte 1, so each report carries its length minus one data bytes.
        /// </summary>
        private const byte iHHSImageReportID = 0;
        private const int iHHSControlOutputReport_RequestUSB = DDS.SETUP_IMAGE_TRANSFER;
        private const int iHHSControlOutputReport_USBDownloadHeader = DDS.DOWNLOAD_HEADER;
        private const int iHHSControlOutputReport_USBDownloadImage = DDS.DOWNLOAD_IMAGE;
        private const int iHHSControlOutputReport_USBUploadImage = DDS.UPLOAD_IMAGE;
        private const int iHHSControlOutputReport_Select = DDS.iHHS_OUTPUT_BANK_SELECT;
        private const int iHHSControlOutputReport_ResetSequence = DDS.RESET_FPGA;
        private const int iHHSControlInputReport_ReplyMessageACK = DDS.iHHS_IO_ACK;
        private const int iHHSControlInputReport_ReadCheckSum = DDS.IMAGE_TRANSFER_DONE;
        private const int iHHSControlInputReport_Status = DDS.SENDING_IMAGE_STATUS;
        private const int iHHSControlInputReport_Send = DDS.SEND_NEXT_IMAGE_REPORT;
        private const int iHHSControlInputReport_WriteCheckSum = DDS.RESET_CHECKSUM;
        private const int iHHSControlInputStatus_MessageOK = DDS.IS_OK;
        // The image file's header, 4 x 1024 bytes, and the DMA block of PositionToDMABlock.
        private const long IMAGE_OFFSET0 = 4096;
        private const long IMAGE_HEADER_LENGTH = 4096;
        /// <summary>
        /// USBTRANSFER_LENGTH_15 sizes each full request, while iHHSIMAGE_BUFFER_LENGTH places each
        /// block at block number times this length. Both must stay equal so that each download
        /// block starts where the previous full-size request ended.
        /// </summary>
        private const long USBTRANSFER_LENGTH_15 = DDS.MAX_DMA_KB_TRANSFER_SIZE * 1024;
        private const long iHHSIMAGE_BUFFER_LENGTH = DDS.MAX_DMA_KB_TRANSFER_SIZE * 1024;

        /// <summary>
        /// Dispatches one control input report by its code in byte 1, and for ACKs and checksum
        /// replies also by usbState, which the staging methods below set. A branch that needs
        /// another exchange stages the next request and raises WRITE_CONTROL_REPORT. A branch that
        /// finishes puts usbState back to stateIdle. Controls are changed only through
        /// Dispatcher.Invoke, so this handler can run on a thread other than the UI thread.
        /// </summary>
        private void HandleControlMessage(byte[] inputReportBuffer)
        {
            bool success;
            UInt32 number_of_KBytes;
            int bytesRead = 0;
            int bytesToMove;
            string text;

            bool inputErrorDetected = false;
            int fileBytesRead = 0;
            int inputReportSize = 0;


            inputReportBuffer[0] = 0xFF;               // Use the first byte of the buffer to store the report_id = 0xFF.

            // Byte 1 carries the message code. Byte 2 carries the status for ACKs and, for the
            // other codes, the high byte of a 16-bit value.
            switch (inputReportBuffer[1])
            {
                case iHHSControlInputReport_ReplyMessageACK:

                    // Byte 1 of the last staged output report is the request code, so after
                    // a select-and-start request is acknowledged the status auto-refresh
                    // starts again.
                    if (iHHSControlOutputReport[1] == DDS.SELECT_BANK_AND_START)
                    {
                        StartAutoRefreshTimer();
                    }
                    

                    // Any status other than OK drops the transfer at once: the state goes to idle
                    // and no further request is staged, whatever step was in progress.
                    if (inputReportBuffer[2] != iHHSControlInputStatus_MessageOK)
                    {
                        usbState = usbStateEnum.stateIdle;
                        break;
                    }

                    switch (usbState)
                    {
                        // Once the bank select is acknowledged, the header request is staged at KB
                        // offset 0 with a length of 4 KB, which matches IMAGE_HEADER_LENGTH.
                        case usbStateEnum.stateSelectBank:

                            // Select Bank and go directly to start download
                            {   
                                iHHSControlOutputReport[0] = iHHSControlReportID;
                                iHHSControlOutputReport[1] = iHHSControlOutputReport_RequestUSB;
                                iHHSControlOutputReport[2] = iHHSControlOutputReport_USBDownloadHeader;
                                iHHSControlOutputReport[3] = 0;
                                iHHSControlOutputReport[4] = 0;
                                number_of_KBytes = 4;
                                // Multi-byte fields of a control request are big-endian. For 4 KB,
                                // byte 5 gets 0 and byte 6 gets 4.
                                iHHSControlOutputReport[5] = (byte)((number_of_KBytes >> 8) & 0xFF);
                                iHHSControlOutputReport[6] = (byte)(number_of_KBytes & 0xFF);
                                usbBytesMoved = 0;
                                WRITE_CONTROL_REPORT = true;

                                // The ACK for this header request lands in the next case, which
                                // sends the header bytes.
                                usbState = usbStateEnum.stateDownloadHeader;
                            }
                            break;

                        // On the ACK for the header request, the first IMAGE_HEADER_LENGTH bytes
                        // of the bank's file go out as image output reports over the interrupt
                        // pipe. This happens in zero mode as well, so a loaded file is needed even
                        // then.
                        case usbStateEnum.stateDownloadHeader:

                            try
                            {
                                if (!fileStream[DownloadBankSelector].SafeFileHandle.IsInvalid)
                                {
                                    usbBytesMoved = 0;
                                    bytesRead = 0;

                                    // The header always starts at the beginning of the file,
                                    // whatever an earlier transfer left in Position.
                                    fileStream[DownloadBankSelector].Position = 0;
                                    // BytesToDMA and TotalNumberOfBytesToMove are both set here,
                                    // but the header loop below is bounded by IMAGE_HEADER_LENGTH
                                    // instead.
                                    BytesToDMA = TotalNumberOfBytesToMove = FileSize[DownloadBankSelector] - IMAGE_OFFSET0;
                                    bytesToMove = (int)TotalNumberOfBytesToMove;
                                    number_of_KBytes = (UInt32)((bytesToMove + 1024 - 1) / 1024);

                                    if (iHHSImageOutputReport == null)
                                    {
                                        iHHSImageOutputReport = new byte[OutputReportByteLength[0]];
                                        iHHSImageOutputReport[0] = iHHSImageReportID;
                                    }
                                    // DMABlock starts at -1 so that the checksum reply for the
                                    // header, which increments it, leaves it at 0 for the first
                                    // image block. Both checksums are cleared for the block sums
                                    // that follow.
                                    DMABlock = -1;
                                    accumulatedBlockChecksum = calculatedBlockChecksum = 0;

                                    if (Image_writeHandle != null)
                                    {
                                        if (!Image_writeHandle.IsInvalid)
                                        {

                                            // This loop sends report-sized chunks until
                                            // IMAGE_HEADER_LENGTH bytes are used up. A read of 0
                                            // bytes leaves fileBytesRead unchanged.
                                            fileBytesRead = (int)IMAGE_HEADER_LENGTH;
                                            while (fileBytesRead > 0)
                                            {
                                                // With a 65-byte report, each read fills 64 payload
                                                // bytes, so 64 reports use up the 4096 header bytes.
                                                bytesRead = fileStream[DownloadBankSelector].Read(iHHSImageOutputReport, 1, iHHSImageOutputReport.Length - 1);
                                                if (bytesRead >= 0)
                                                {
                                                    success = MyHid.SendOutputReportViaInterruptTransfer(Image_writeHandle, iHHSImageOutputReport);
                                                }

                                                fileBytesRead -= bytesRead;
                                                usbBytesMoved += bytesRead;
                                            }
                                            if (usbBytesMoved > 0)
                                            {
                                                // The expected-response count goes up once per chunk
                                                // sent, not once per report.
                                                iHHSControlUSBResponsesExpected++;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // On a file or send error the exception is printed and the bank's
                                // file stream is closed. usbState is left as it was.
                                Console.WriteLine("{0} Exception caught.", e);
                                fileStream[DownloadBankSelector].Close();
                            }
                            break;

                        // On each ACK for an image request, the current DMA block of BytesToDMA
                        // bytes is sent. The data comes from the file or, in zero mode, from
                        // zero-filled reports.
                        case usbStateEnum.stateDownloadImage:

                            try
                            {
                                if (!fileStream[DownloadBankSelector].SafeFileHandle.IsInvalid)
                                {
                                    bytesRead = 0;
                                    if (iHHSImageOutputReport == null)
                                    {
                                        iHHSImageOutputReport = new byte[OutputReportByteLength[0]];
                                        iHHSImageOutputReport[0] = iHHSImageReportID;
                                    }

                                    if (Image_writeHandle != null)
                                    {
                                        if (!Image_writeHandle.IsInvalid)
                                        {
                                            if (m_sendZeros == false)
                                            {
                                                // The block's file checksum is computed before the
                                                // send and kept in calculatedBlockChecksum for the
                                                // checksum reply that follows. PositionToDMABlock
                                                // then places the stream at the block's start, so a
                                                // retried block is read again from the file.
                                                calculatedBlockChecksum = CalculateFileDMABlockCheckSum(DownloadBankSelector, DMABlock);
                                                PositionToDMABlock(DownloadBankSelector, DMABlock);
                                            }
                                            while (BytesToDMA > 0)
                                            {
                                                //ZeroFill iHHSImageOutputReport 
                                                if (m_sendZeros)
                                                {
                                                    Array.Clear(iHHSImageOutputReport, 1, iHHSImageOutputReport.Length - 1);
                                                    if (BytesToDMA > (iHHSImageOutputReport.Length - 1))
                                                    {
                                                        bytesRead = (int)iHHSImageOutputReport.Length - 1;
                                                    }
                                                    else
                                                    {
                                                        bytesRead = (int)BytesToDMA;
                                                    }
                                                }
                                                else
                                                {
                                                    bytesRead = fileStream[DownloadBankSelector].Read(iHHSImageOutputReport, 1, iHHSImageOutputReport.Length - 1);
                                                    if (bytesRead < 0)
                                                    {
                                                        break;
                                                    }

                                                    // A short read near the end of the file would leave
                                                    // bytes of the previous report past the new data.
                                                    // They are cleared, so the board receives zeros
                                                    // there.
                                                    int bytesToZero = iHHSImageOutputReport.Length - 1 - bytesRead;
                                                    if (bytesToZero > 0)
                                                    {
                                                        Array.Clear(iHHSImageOutputReport, 1 + bytesRead, bytesToZero);
                                                    }
                                                }
                                                success = MyHid.SendOutputReportViaInterruptTransfer(Image_writeHandle, iHHSImageOutputReport);

                                                // The counters fall by the bytes actually read, so
                                                // the zero padding in a last short report is not
                                                // counted as image data.
                                                TotalNumberOfBytesToMove -= (int)bytesRead;
                                                BytesToDMA -= bytesRead;
                                                usbBytesMoved += bytesRead;
                                            }
                                            if (usbBytesMoved > 0)
                                            {
                                                iHHSControlUSBResponsesExpected++;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine("{0} Exception caught.", e);
                                fileStream[DownloadBankSelector].Close();
                            }
                            break;

                        // The two header upload states have no work on an ACK and simply end the
                        // transfer.
                        case usbStateEnum.stateUploadHeader:

                            usbState = usbStateEnum.stateIdle;

                            break;

                        case usbStateEnum.stateUploadingHeader:

                            usbState = usbStateEnum.stateIdle;

                            break;

                        // Serves both read and verify. RequestUpload starts it, and each ACK here
                        // pulls one chunk of BytesToDMA bytes as input reports before the next
                        // chunk is requested. The bank's image file must be open in both modes,
                        // since its bytes are read every iteration.
                        case usbStateEnum.stateUploadImage:

                            try
                            {
                                inputErrorDetected = false;

                                if (!fileStream[DownloadBankSelector].SafeFileHandle.IsInvalid)
                                {
                                    if (iHHSImageInputReport == null)
                                    {
                                        iHHSImageInputReport = new byte[InputReportByteLength[0]];
                                    }
                                    if (iHHSImageOutputReport == null)
                                    {
                                        iHHSImageOutputReport = new byte[OutputReportByteLength[0]];
                                        iHHSImageOutputReport[0] = iHHSImageReportID;
                                    }

                                    // The file is placed at the image offset plus bytes already
                                    // handled. In verify mode the reads below line up with the
                                    // device data. In read mode the device data is saved from
                                    // the input buffer.
                                    fileStream[DownloadBankSelector].Position = IMAGE_OFFSET0 + usbBytesMoved;
                                    bytesRead = 0;
                                    // Without a valid read handle no reports are read and
                                    // BytesToDMA stays positive. The branch below then sets
                                    // stateError, which the end of the ACK case turns into idle.
                                    if (Image_readHandle != null)
                                    {
                                        if (!Image_readHandle.IsInvalid)
                                        {

                                            while (BytesToDMA > 0)
                                            {
                                                bytesRead = fileStream[DownloadBankSelector].Read(iHHSImageOutputReport, 1, iHHSImageOutputReport.Length - 1);

                                                if (bytesRead >= 0)
                                                {
                                                    // Each iteration reads one input report by control
                                                    // transfer. Success comes back through readSuccess,
                                                    // and the detection flag is passed as a local copy.
                                                    GenericHid.Hid.InputReportViaControlTransfer ih = new GenericHid.Hid.InputReportViaControlTransfer();

                                                    bool deviceDetected = dataContext.iHHSDeviceDetected;

                                                    bool readSuccess = false;

                                                    ih.Read(iHHS_Image_Handle,
                                                            Image_readHandle,
                                                            Image_writeHandle,
                                                            ref deviceDetected,
                                                            ref iHHSImageInputReport,
                                                            ref readSuccess);

                                                    if (readSuccess == true)
                                                    {
                                                        inputReportSize = iHHSImageInputReport.Length;

                                                        // Byte 0 of the output buffer takes the input
                                                        // report's ID, so the ID byte never causes a
                                                        // mismatch. inputReportSize is one more than the
                                                        // input length, so compareLength is normally the
                                                        // file bytes read plus one.
                                                        iHHSImageOutputReport[0] = iHHSImageInputReport[0];
                                                        inputReportSize++;

                                                        if (m_Verify == true)
                                                        {
                                                            if (inputErrorDetected == false)
                                                            {
                                                                // The comparison covers the report ID and the bytes
                                                                // read from the file. A short last read only checks
                                                                // that many bytes.
                                                                int compareLength = bytesRead + 1 < inputReportSize ? bytesRead + 1 : inputReportSize;
                                                                if (memcmp(iHHSImageOutputReport, iHHSImageInputReport, compareLength) != 0)
                                                                {
                                                                    inputErrorDetected = true;
                                                                    // usbBytesMoved already holds the bytes of earlier
                                                                    // reports. On a mismatch it grows by the index of
                                                                    // the first differing byte within this report, and
                                                                    // that total is the position shown in the log.
                                                                    for (int j = 0; j < compareLength; j++)
                                                                    {
                                                                        if (iHHSImageOutputReport[j] != iHHSImageInputReport[j])
                                                                        {
                                                                            usbBytesMoved += j;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if ((saveFileStream[DownloadBankSelector] != null) && !saveFileStream[DownloadBankSelector].SafeFileHandle.IsInvalid)
                                                        {
                                                            // In read mode the whole payload after the ID byte
                                                            // is appended to the save file, whatever the
                                                            // matching file read returned.
                                                            saveFileStream[DownloadBankSelector].Write(iHHSImageInputReport, 1, iHHSImageInputReport.Length - 1);
                                                        }
                                                    }
                                                }

                                                //One code read per read - don't include the report ID, therefore lenth -1
                                                TotalNumberOfBytesToMove -= iHHSImageOutputReport.Length - 1;
                                                BytesToDMA -= iHHSImageOutputReport.Length - 1;

                                                // Once a mismatch is found, usbBytesMoved stops
                                                // growing and keeps the failure position, while the
                                                // rest of the chunk is still read off the board.
                                                if (inputErrorDetected == false)
                                                {
                                                    usbBytesMoved += (iHHSImageOutputReport.Length - 1);
                                                }
                                            }
                                        }
                                    }

                                    //continue to functioning normally unless the USB input report was in error.
                                    if (BytesToDMA <= 0)
                                    {

                                        if (inputErrorDetected == false)
                                        {


                                            // While bytes remain, the next upload request is
                                            // staged. Bytes 3-4 give the start in KB and bytes 5-6
                                            // give the length in KB, capped at one DMA transfer.
                                            if (TotalNumberOfBytesToMove > 0)
                                            {
                                                // Auto status requests are blocked again for each
                                                // chunk, as for the first request.
                                                BlockAutoStatusRequests = true;
                                                iHHSControlOutputReport[0] = iHHSControlReportID;
                                                iHHSControlOutputReport[1] = iHHSControlOutputReport_RequestUSB;
                                                iHHSControlOutputReport[2] = iHHSControlOutputReport_USBUploadImage;

                                                usbState = usbStateEnum.stateUploadImage;

                                                // The start is rounded up to a whole KB. After a
                                                // first chunk of 65536 bytes, (65536 + 1023) / 1024
                                                // = 64.
                                                number_of_KBytes = (UInt32)((usbBytesMoved + 1024 - 1) / 1024);

                                                iHHSControlOutputReport[3] = (byte)((number_of_KBytes >> 8) & 0xFF);
                                                iHHSControlOutputReport[4] = (byte)(number_of_KBytes & 0xFF);

                                                BytesToDMA = TotalNumberOfBytesToMove;
                                                // A last short chunk keeps its exact byte count.
                                                // With 3000 bytes left, (3000 + 1023) / 1024 = 3 KB
                                                // is requested and BytesToDMA stays 3000.
                                                number_of_KBytes = (UInt32)((BytesToDMA + 1024 - 1) / 1024);

                                                if (TotalNumberOfBytesToMove > USBTRANSFER_LENGTH_15)
                                                {
                                                    number_of_KBytes = (UInt32)((USBTRANSFER_LENGTH_15) / 1024);
                                                    BytesToDMA = number_of_KBytes * 1024;
                                                }

                                                iHHSControlOutputReport[5] = (byte)((number_of_KBytes >> 8) & 0xFF);
                                                iHHSControlOutputReport[6] = (byte)(number_of_KBytes & 0xFF);


                                                WRITE_CONTROL_REPORT = true;
                                            }
                                            else
                                            {
                                                usbState = usbStateEnum.stateIdle;

                                                // A plain read closes the save file after the last
                                                // chunk and lets go of it. A verify has none open.
                                                if ((saveFileStream[DownloadBankSelector] != null) && !saveFileStream[DownloadBankSelector].SafeFileHandle.IsInvalid)
                                                {
                                                    saveFileStream[DownloadBankSelector].Close();
                                                    saveFileStream[DownloadBankSelector] = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A verify mismatch ends the upload with the rest of
                                            // the image left unread.
                                            usbState = usbStateEnum.stateIdle;
                                        }

                                        // When a verify ends, its result goes to the bank's log box.
                                        if ((m_Verify == true) && (usbState == usbStateEnum.stateIdle))
                                        {
                                            // Only selectors 0 and 1 have a log box, so the result
                                            // is written to one of the two.
                                            text = inputErrorDetected ? string.Format("\r\n Verify failed at byte {0}", usbBytesMoved) : "\r\n Verify passed";
                                            if (DownloadBankSelector == 0)
                                            {
                                                this.Dispatcher.Invoke(new Action(() => { Bank0LogTextBox.AppendText(text); }));
                                            }
                                            if (DownloadBankSelector == 1)
                                            {
                                                this.Dispatcher.Invoke(new Action(() => { Bank1LogTextBox.AppendText(text); }));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //Tell main app that file read is not being performed.
                                        usbState = usbStateEnum.stateError;
                                    }
                                }
                            }
                            catch(Exception)
                            {
                                fileStream[DownloadBankSelector].Close();
                            }
                            break;

                        case usbStateEnum.stateError:
                        case usbStateEnum.stateIdle:
                        case usbStateEnum.stateUploadingImage:
                            break;
                    }

                    // The error state set in the upload branch is turned into idle before the
                    // handler returns.
                    if (usbState == usbStateEnum.stateError)
                    {
                        usbState = usbStateEnum.stateIdle;
                    }

                    break;

                // The checksum reply ends each download request. Its 16-bit value is big-endian in
                // bytes 2 and 3, so 0x12 and 0x34 give 0x1234.
                case iHHSControlInputReport_ReadCheckSum:

                    downloadCheckSum = (ushort)(inputReportBuffer[3] + (inputReportBuffer[2] << 8));

                    switch (usbState)
                    {
                        // After the header, DMABlock moves from -1 to 0 and the first image
                        // request is staged at KB offset 0 with at most one DMA transfer's length.
                        // An image with nothing past the header ends here.
                        case usbStateEnum.stateDownloadHeader:
                            DMABlock++;

                            BytesToDMA = TotalNumberOfBytesToMove = FileSize[DownloadBankSelector] - IMAGE_OFFSET0;
                            bytesToMove = (int)TotalNumberOfBytesToMove;
                            number_of_KBytes = (UInt32)((bytesToMove + 1024 - 1) / 1024);
                            // For an image part of 10000 bytes that fits in one transfer, the
                            // request is (10000 + 1023) / 1024 = 10 KB and BytesToDMA is 10000.
                            if (TotalNumberOfBytesToMove > USBTRANSFER_LENGTH_15)
                            {
                                number_of_KBytes = (UInt32)((USBTRANSFER_LENGTH_15) / 1024);
                                BytesToDMA = number_of_KBytes * 1024;
                            }

                            usbBytesMoved = 0;

                            if (TotalNumberOfBytesToMove > 0)
                            {   //Order matters...
                                iHHSControlOutputReport[0] = iHHSControlReportID;
                                iHHSControlOutputReport[1] = iHHSControlOutputReport_RequestUSB;
                                iHHSControlOutputReport[2] = iHHSControlOutputReport_USBDownloadImage;
                                iHHSControlOutputReport[3] = 0;
                                iHHSControlOutputReport[4] = 0;

                                usbState = usbStateEnum.stateDownloadImage;

                                iHHSControlOutputReport[5] = (byte)((number_of_KBytes >> 8) & 0xFF);
                                iHHSControlOutputReport[6] = (byte)(number_of_KBytes & 0xFF);


                                WRITE_CONTROL_REPORT = true;
                            }
                            else
                            {
                                usbState = usbStateEnum.stateIdle;
                            }
                            break;
                        // The block just sent is judged by a running 16-bit sum:
                        // accumulatedBlockChecksum plus this block's file checksum must equal the
                        // board's value.
                        case usbStateEnum.stateDownloadImage:

                            // The += also stores the new sum in accumulatedBlockChecksum before
                            // the comparison, and check keeps only its low 16 bits.
                            ushort check = (ushort)(accumulatedBlockChecksum += calculatedBlockChecksum);

                            DMABlock++;



                            // A match stores the 16-bit sum as the new running value and clears
                            // the retry count.
                            if (check == downloadCheckSum)
                            {
                                accumulatedBlockChecksum = check;
                                block_retries = 0;
                            }
                            else
                            {
                                // A mismatch resends the same block once. DMABlock steps back, and
                                // the running sum takes the board's value, so the resent block's
                                // checksum is added to what the board holds. If block_retries is
                                // already 1, the block is passed over, and block_retries stays 1
                                // until a later block matches.
                                if (block_retries < 1)
                                {
                                    DMABlock--;
                                    accumulatedBlockChecksum = downloadCheckSum;
                                    block_retries++;
                                }

                            }
                            // pos is the byte offset of the next block within the image part, and
                            // remain is what lies beyond it. With 10000 bytes in one block,
                            // DMABlock becomes 1 after block 0, remain goes below zero, and
                            // nothing more is requested.
                            Int64 pos = iHHSIMAGE_BUFFER_LENGTH * DMABlock;
                            Int64 remain = FileSize[DownloadBankSelector] - IMAGE_OFFSET0;

                            remain -= pos;

                            if (remain < 0)
                            {
                                BytesToDMA = number_of_KBytes = 0;
                                remain = 0;
                            }
                            else if (remain > iHHSIMAGE_BUFFER_LENGTH)
                            {

                                number_of_KBytes = (UInt32)((USBTRANSFER_LENGTH_15) / 1024);
                                BytesToDMA = number_of_KBytes * 1024;
                            }
                            else
                            {
                                // A last partial block asks for whole KB but sends only remain
                                // bytes. A remain of exactly 0 also gives 0 KB and ends the
                                // download.
                                number_of_KBytes = (UInt32)((remain + 1024 - 1) / 1024);
                                BytesToDMA = remain;
                            }




                            if (number_of_KBytes > 0)
                            {
                                //Order matters...
                                iHHSControlOutputReport[0] = iHHSControlReportID;
                                iHHSControlOutputReport[1] = iHHSControlOutputReport_RequestUSB;
                                iHHSControlOutputReport[2] = iHHSControlOutputReport_USBDownloadImage;
                                // The offset field is in KB. pos is a whole number of KB because
                                // the block length is DDS.MAX_DMA_KB_TRANSFER_SIZE times 1024.
                                pos /= 1024;

                                iHHSControlOutputReport[3] = (byte)((pos >> 8) & 0xFF);
                                iHHSControlOutputReport[4] = (byte)(pos & 0xFF);

                                iHHSControlOutputReport[5] = (byte)((number_of_KBytes >> 8) & 0xFF);
                                iHHSControlOutputReport[6] = (byte)(number_of_KBytes & 0xFF);


                                WRITE_CONTROL_REPORT = true;
                                usbState = usbStateEnum.stateDownloadImage;
                            }
                            else
                            {
                                usbState = usbStateEnum.stateIdle;
                            }
                            break;
                    }

                    // When the download ends here, Run is enabled for the bank only after a file
                    // download, not zeros, whose final board checksum equals either the whole-file
                    // checksum or the running block sum. Send and Browse, which the Send handlers
                    // disable, are enabled again.
                    if (usbState == usbStateEnum.stateIdle)
                    {
                        bool enableButton = false;
                        if (m_sendZeros == false)
                        {
                            if (downloadCheckSum == calculatedFileChecksum[DownloadBankSelector])
                            {
                                enableButton = true;
                            }
                            else if (accumulatedBlockChecksum == downloadCheckSum)
                            {
                                enableButton = true;
                            }
                        }
                        // runEnableButton keeps this result so the status handler can restore Run
                        // when the board reports idle.
                        runEnableButton[DownloadBankSelector] = enableButton;

                        if (DownloadBankSelector == 0)
                        {
                            this.Dispatcher.Invoke(new Action(() => { RunBank0Button.IsEnabled = enableButton; }));
                            this.Dispatcher.Invoke(new Action(() => { SendBank0Button.IsEnabled = true; }));
                            this.Dispatcher.Invoke(new Action(() => { BrowseBank0FileButton.IsEnabled = true; }));
                        }
                        if (DownloadBankSelector == 1)
                        {
                            this.Dispatcher.Invoke(new Action(() => { RunBank1Button.IsEnabled = enableButton; }));
                            this.Dispatcher.Invoke(new Action(() => { SendBank1Button.IsEnabled = true; }));
                            this.Dispatcher.Invoke(new Action(() => { BrowseBank1FileButton.IsEnabled = true; }));
                        }
                    }
                    break;

                // The status reply fills the status panel from fixed byte positions. Each 16-bit
                // field is big-endian, high byte first.
                case iHHSControlInputReport_Status:

                    // Update status from here
                    ushort startAddress = (ushort)((inputReportBuffer[3] << 0) + (inputReportBuffer[2] << 8));
                    // The start address is shown both as a number and as the character with that
                    // code.
                    text = string.Format("{0} ('{1}')", startAddress, (char)startAddress);
                    this.Dispatcher.Invoke(new Action(() => { ImageInProgressValueTextBox.Text = text; }));

                    ushort repeats = (ushort)((inputReportBuffer[57] << 0) + (inputReportBuffer[56] << 8));
                    text = string.Format("{0}", repeats);
                    this.Dispatcher.Invoke(new Action(() => { RepeatsValueTextBox.Text = text; }));

                    ushort TachoCount = (ushort)((inputReportBuffer[7] << 0) + (inputReportBuffer[6] << 8)
                                               + (inputReportBuffer[5] << 16) + (inputReportBuffer[4] << 24));
                    text = string.Format("{0}", TachoCount);
                    this.Dispatcher.Invoke(new Action(() => { TachoCountValueTextBox.Text = text; }));

                    ushort imageInputState = (ushort)((inputReportBuffer[29] << 0) + (inputReportBuffer[28] << 8));
                    text = (imageInputState).ToString();
                    this.Dispatcher.Invoke(new Action(() => { InputMemoryBankValueTextBox.Text = text; }));
                    // The output bank is shown as 1 minus the input bank, so an input of 0 shows
                    // output 1.
                    text = (1 - imageInputState).ToString();
                    this.Dispatcher.Invoke(new Action(() => { OutputMemoryBankValueTextBox.Text = text; }));

                    ImageOutputState = (ushort)((inputReportBuffer[9] << 0) + (inputReportBuffer[8] << 8));
                    switch (ImageOutputState)
                    {
                        case DDS.OUTPUT_STATE_IS_IDLE: text = "idle"; break;
                        case DDS.OUTPUT_STATE_IS_PENDING: text = "pending"; break;
                        case DDS.OUTPUT_STATE_IS_RUN: text = "running"; break;
                        case DDS.OUTPUT_STATE_IS_WAITING: text = "waiting"; break;
                        default: text = "unknown"; break;
                    }
                    this.Dispatcher.Invoke(new Action(() => { ImageOutputStatusValueTextBox.Text = text; }));

                    // Idle stops the refresh timer and restores Run, Send and Browse from the
                    // stored results. Any other output state keeps polling and blocks Run for both
                    // banks.
                    if (ImageOutputState == DDS.OUTPUT_STATE_IS_IDLE)
                    {
                        StopAutoRefreshTimer();

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            RunBank0Button.IsEnabled = runEnableButton[0];
                            RunBank1Button.IsEnabled = runEnableButton[1];
                            SendBank0Button.IsEnabled = dataContext.validBank0ImageFile;
                            BrowseBank0FileButton.IsEnabled = true;
                            SendBank1Button.IsEnabled = dataContext.validBank1ImageFile;
                            BrowseBank1FileButton.IsEnabled = true;
                        }));
                    }
                    else
                    {
                        StartAutoRefreshTimer();

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            RunBank0Button.IsEnabled = false;
                            RunBank1Button.IsEnabled = false;
                        }));
                    }

                    // downloadCheckSum is overwritten with the board's value from bytes 58-59 on
                    // every status reply.
                    downloadCheckSum = (ushort)((inputReportBuffer[58] << 8) + inputReportBuffer[59]);

                    // The FPGA version is shown as byte 12, byte 13 and the 16-bit value of bytes
                    // 14-15, joined by underscores.
                    text = string.Format("{0}_{1}_{2}", inputReportBuffer[12], inputReportBuffer[13], (inputReportBuffer[14] << 8) + inputReportBuffer[15]);
                    this.Dispatcher.Invoke(new Action(() => { FpgaVersionValueTextBox.Text = text; }));

                    // The DA state is bits 3 to 5 of byte 50. A byte of 0x28 gives (0x28 >> 3) & 7
                    // = 5.
                    text = string.Format("{0}", (inputReportBuffer[50] >> 3) & 0x7);
                    this.Dispatcher.Invoke(new Action(() => { DAStateValueTextBox.Text = text; }));

                    text = string.Format("{0}", (inputReportBuffer[52] << 8) + inputReportBuffer[53]);
                    this.Dispatcher.Invoke(new Action(() => { SOICountValueTextBox.Text = text; }));

                    // numberOfUpdates counts status replies, and iHHSRequestStatus sends it back
                    // to the board in each request.
                    numberOfUpdates++;
                    text = string.Format("{0}", numberOfUpdates);
                    this.Dispatcher.Invoke(new Action(() => { StatusUpdatesValueTextBox.Text = text; }));

                    // Update GPIO status
                    ushort gpio_state = (ushort)((inputReportBuffer[54] << 8) + inputReportBuffer[55]);
                    // Bits 0-3 map to PortE_P0 through PortE_P3 and bit 4 to Profile_Enable. Bit 5
                    // is inverted, so PortE_PSel is true when that bit is clear.
                    dataContext.Profile_Enable = ((gpio_state & 0x10) == 0) ? false : true;
                    dataContext.PortE_PSel = ((gpio_state & 0x20) == 0) ? true : false;
                    dataContext.PortE_P0 = ((gpio_state & 0x01) == 0) ? false : true;
                    dataContext.PortE_P1 = ((gpio_state & 0x02) == 0) ? false : true;
                    dataContext.PortE_P2 = ((gpio_state & 0x04) == 0) ? false : true;
                    dataContext.PortE_P3 = ((gpio_state & 0x08) == 0) ? false : true;
                    
                    break;

                // Send-next and reset-checksum replies are accepted and ignored.
                case iHHSControlInputReport_Send:
                case iHHSControlInputReport_WriteCheckSum:

                    break;

            }
        }

        /// <summary>
        /// Stages a bank-select request without changing usbState, so its ACK runs through whatever
        /// state is current. Byte 2 is 1 for bank 0 and 0 for bank 1. Bank numbers above 1, or no
        /// detected device, do nothing.
        /// </summary>
        private void SelectBank(ushort bank)
        {
            if (bank <= 1)
            {
                if (dataContext.iHHSDeviceDetected == true)
                {
                    BlockAutoStatusRequests = true;
                    iHHSControlOutputReport[0] = iHHSControlReportID;
                    iHHSControlOutputReport[1] = iHHSControlOutputReport_Select;
                    iHHSControlOutputReport[2] = (byte)(bank == 0 ? 1 : 0);
                    iHHSControlOutputReport[3] = 0;
                    iHHSControlOutputReport[4] = 0;
                    iHHSControlOutputReport[5] = 0;
                    iHHSControlOutputReport[6] = 0;

                    WRITE_CONTROL_REPORT = true;
                }
            }
        }

        /// <summary>
        /// Starts a download to bank 0 or 1. It records the bank and the zero mode for
        /// HandleControlMessage, stages the same bank-select report as SelectBank, and sets
        /// stateSelectBank so the ACK leads into the header transfer. The bank's fileStream and
        /// FileSize must already be set by BrowseForImageOpenFile.
        /// </summary>
        private void SendImage(bool sendZeros, ushort bank)
        {
            if (bank <= 1)
            {
                if (dataContext.iHHSDeviceDetected == true)
                {
                    BlockAutoStatusRequests = true;
                    m_sendZeros = sendZeros;
                    DownloadBankSelector = bank;
                    iHHSControlOutputReport[0] = iHHSControlReportID;
                    iHHSControlOutputReport[1] = iHHSControlOutputReport_Select;
                    iHHSControlOutputReport[2] = (byte)(bank == 0 ? 1 : 0);
                    iHHSControlOutputReport[3] = 0;
                    iHHSControlOutputReport[4] = 0;
                    iHHSControlOutputReport[5] = 0;
                    iHHSControlOutputReport[6] = 0;

                    usbState = usbStateEnum.stateSelectBank;

                    WRITE_CONTROL_REPORT = true;
                }
            }
        }


        /// <summary>
        /// Starts a read or a verify of bank 0 or 1. The length is the loaded image file's size
        /// less the header, so that file must be loaded. The first request starts at KB 0 and is
        /// capped at one DMA transfer; later chunks are requested from HandleControlMessage.
        /// </summary>
        private void RequestUpload(ushort bank)
        {
            if (bank <= 1)
            {
                if (dataContext.iHHSDeviceDetected == true)
                {
                    BlockAutoStatusRequests = true;
                    DownloadBankSelector = bank;
                    iHHSControlOutputReport[0] = iHHSControlReportID;
                    iHHSControlOutputReport[1] = iHHSControlOutputReport_RequestUSB;
                    iHHSControlOutputReport[2] = iHHSControlOutputReport_USBUploadImage;
                    iHHSControlOutputReport[3] = 0;
                    iHHSControlOutputReport[4] = 0;

                    // A 20000-byte file leaves 15904 bytes to move, and (15904 + 1023) / 1024 = 16
                    // KB is requested if that fits in one transfer.
                    BytesToDMA = TotalNumberOfBytesToMove = FileSize[bank] - IMAGE_OFFSET0;
                    UInt32 number_of_KBytes = (UInt32)((TotalNumberOfBytesToMove + 1024 - 1) / 1024);
                    if (TotalNumberOfBytesToMove > USBTRANSFER_LENGTH_15)
                    {
                        number_of_KBytes = (UInt32)((USBTRANSFER_LENGTH_15) / 1024);
                        BytesToDMA = number_of_KBytes * 1024;
                    }

                    iHHSControlOutputReport[5] = (byte)((number_of_KBytes >> 8) & 0xFF);
                    iHHSControlOutputReport[6] = (byte)(number_of_KBytes & 0xFF);

                    usbBytesMoved = 0;
                    usbState = usbStateEnum.stateUploadImage;

                    WRITE_CONTROL_REPORT = true;
                }
            }
        }

        /// <summary>
        /// A status request leaves usbState unchanged and does not raise BlockAutoStatusRequests.
        /// Bytes 2-3 carry numberOfUpdates, high byte first.
        /// </summary>
        private void iHHSRequestStatus()
        {
            if (dataContext.iHHSDeviceDetected == true)
            {
                iHHSControlOutputReport[0] = iHHSControlReportID;
                iHHSControlOutputReport[1] = DDS.REQUEST_IMAGE_STATUS;
                iHHSControlOutputReport[2] = (byte)((numberOfUpdates >> 8) & 0xFF);
                iHHSControlOutputReport[3] = (byte)(numberOfUpdates & 0xFF);
                iHHSControlOutputReport[4] = 0;             
                iHHSControlOutputReport[5] = 0;
                iHHSControlOutputReport[6] = 0;

                WRITE_CONTROL_REPORT = true;
            }
        }

        private void RefreshStatusButton_Click(object sender, RoutedEventArgs e)
        {
            iHHSRequestStatus();
        }

        /// <summary>
        /// The reset request clears bytes 2 through 7, one byte more than the other requests, so
        /// iHHSControlOutputReport must hold at least 8 bytes.
        /// </summary>
        private void iHHSResetFPGA()
        {
            if (dataContext.iHHSDeviceDetected == true)
            {
                BlockAutoStatusRequests = true;
                iHHSControlOutputReport[0] = iHHSControlReportID;
                iHHSControlOutputReport[1] = iHHSControlOutputReport_ResetSequence;
                iHHSControlOutputReport[2] = 0;
                iHHSControlOutputReport[3] = 0;
                iHHSControlOutputReport[4] = 0;
                iHHSControlOutputReport[5] = 0;
                iHHSControlOutputReport[6] = 0;
                iHHSControlOutputReport[7] = 0;

                WRITE_CONTROL_REPORT = true;
            }
        }

        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            iHHSResetFPGA();
        }

        /// <summary>
        /// Lets the user pick an image for a bank with the Win32 open-file dialog through LibWrap,
        /// then opens it read-only and validates it. Run is disabled for the bank because the file
        /// has changed. Send is enabled only when both CheckImageFile and CalculateFileCheckSum
        /// return true. Any bank above 0 takes the bank 1 branches.
        /// </summary>
        private void BrowseForImageOpenFile(ushort bank)
        {
            OpenFileName ofn = new OpenFileName();

            ofn.structSize = Marshal.SizeOf(ofn);
            // Filter entries are description and pattern pairs separated by null characters, in
            // the form the dialog reads.
            ofn.filter = "iHHS Files (*.ihh)\0*.ihh\0 Text Files (*.txt)\0*.txt\0 All Files (*.*)\0*.*\0 \0";

            // The dialog writes the chosen path into this 256-character buffer, sized by maxFile.
            // fileTitle works the same way with 64 characters.
            ofn.file = new string(new char[256]);
            ofn.maxFile = ofn.file.Length;

            ofn.fileTitle = new string(new char[64]);
            ofn.maxFileTitle = ofn.fileTitle.Length;

            ofn.initialDir = "C:\\";
            ofn.title = "Open image file";
            ofn.defExt = "txt";


            if (LibWrap.GetOpenFileName(ofn))
            {
                if (bank <= 0)
                {   //Display the filename selected
                    Bank0FileValueTextBox.Text = ofn.file;
                    RunBank0Button.IsEnabled = runEnableButton[0] = false;
                }
                else
                {   
                    //Display the filename selected
                    Bank1FileValueTextBox.Text = ofn.file;
                    RunBank1Button.IsEnabled = runEnableButton[1] = false;
                }

                // Any earlier stream for this bank is closed before it is replaced.
                if (fileStream[bank] != null)
                {   
                    fileStream[bank].Close();
                }

                fileStream[bank] = new FileStream(ofn.file, FileMode.Open, FileAccess.Read);

                // FileSize is read before validation and is the base for every later transfer
                // length. It is set back to 0 if the format check fails.
                FileSize[bank] = fileStream[bank].Length;

                if (CheckImageFile(bank))
                {
                    // A failed checksum leaves the file open and FileSize set, but marks the
                    // bank's file as invalid.
                    if (!CalculateFileCheckSum(bank))
                    {
                        if (bank <= 0)
                        {
                            dataContext.validBank0ImageFile = false;
                            Bank0LogTextBox.AppendText("\r\n Problem accessing File");
                        }
                        else
                        {
                            dataContext.validBank1ImageFile = false;
                            Bank1LogTextBox.AppendText("\r\n Problem accessing File");
                        }
                    }
                    else
                    {
                        if (bank <= 0)
                        {
                            dataContext.validBank0ImageFile = true;
                            SendBank0Button.IsEnabled = true;
                        }
                        else
                        {
                            dataContext.validBank1ImageFile = true;
                            SendBank1Button.IsEnabled = true;
                        }
                    }
                }
                else
                {
                    // After a failed format check the stream is closed but stays in
                    // fileStream[bank], and Send is disabled for the bank.
                    FileSize[bank] = 0;
                    if (fileStream[bank] != null)
                    {   
                        fileStream[bank].Close();
                    }

                    if (bank <= 0)
                    {
                        dataContext.validBank0ImageFile = false;
                        SendBank0Button.IsEnabled = false;
                        Bank0LogTextBox.AppendText(" - incorrect iHHS file format");
                    }
                    else
                    {
                        dataContext.validBank1ImageFile = false;
                        SendBank1Button.IsEnabled = false;
                        Bank1LogTextBox.AppendText(" - incorrect iHHS file format");
                    }
                }
            }
        }

        private void BrowseBank0FileButton_Click(object sender, RoutedEventArgs e)
        {
            if (dataContext.iHHSDeviceDetected == true)
            {
                // The bank is selected on the board before the dialog opens, so the select request
                // stands even if the dialog is cancelled.
                SelectBank(0);
                BrowseForImageOpenFile(0);
            }
        }

        private void BrowseBank1FileButton_Click(object sender, RoutedEventArgs e)
        {
            if (dataContext.iHHSDeviceDetected == true)
            {
                SelectBank(1);
                BrowseForImageOpenFile(1);
            }
        }

        private void SendBank0ISTButton_Click(object sender, RoutedEventArgs e)
        {
            if (dataContext.iHHSDeviceDetected == true)
            {
                
            }
        }

        private void SendBank1ISTButton_Click(object sender, RoutedEventArgs e)
        {
            if (dataContext.iHHSDeviceDetected == true)
            {
                
            }
        }

        // Save file location finder function
        private void BrowseForImageSaveFile(ushort bank)
        {
            // The dialog setup here is the same as in BrowseForImageOpenFile, title included.
            OpenFileName ofn = new OpenFileName();

            ofn.structSize = Marshal.SizeOf(ofn);
            ofn.filter = "iHHS Files (*.ihh)\0*.ihh\0 Text Files (*.txt)\0*.txt\0 All Files (*.*)\0*.*\0 \0";

            ofn.file = new string(new char[256]);
            ofn.maxFile = ofn.file.Length;

            ofn.fileTitle = new string(new char[64]);
            ofn.maxFileTitle = ofn.fileTitle.Length;

            ofn.initialDir = "C:\\";
            ofn.title = "Open image file";
            ofn.defExt = "txt";

            // This uses the open-file dialog. It opens the chosen file with Create, which
            // truncates it, so no old bytes remain past the new data.
            if (LibWrap.GetOpenFileName(ofn))
            {
                System.Console.WriteLine("Selected file with full path: {0}", ofn.file);
                // An earlier save stream for the bank is closed before it is replaced.
                if (saveFileStream[bank] != null)
                    saveFileStream[bank].Close();
                saveFileStream[bank] = new FileStream(ofn.file, FileMode.Create, FileAccess.Write);
            }
        }

        private void ReadBank0Button_Click(object sender, RoutedEventArgs e)
        {
            // m_Verify is cleared even without a device. If the save dialog is cancelled the
            // upload still runs, and HandleControlMessage skips writing because saveFileStream for
            // the bank is null.
            m_Verify = false;
            if (dataContext.iHHSDeviceDetected == true)
            {
                BrowseForImageSaveFile(0);
                RequestUpload(0);
            }

           
        }

        private void ReadBank1Button_Click(object sender, RoutedEventArgs e)
        {
            m_Verify = false;
            if (dataContext.iHHSDeviceDetected == true)
            {
                BrowseForImageSaveFile(1);
                RequestUpload(1);
            }
            
        }

        private void VerifyBank0Button_Click(object sender, RoutedEventArgs e)
        {
            // Verify compares the board's data with the loaded image file instead of saving it,
            // and writes the result to the bank's log box.
            m_Verify = true;
            if (dataContext.iHHSDeviceDetected == true)
            {
                RequestUpload(0);
            }
        }

        private void VerifyBank1Button_Click(object sender, RoutedEventArgs e)
        {
            m_Verify = true;
            if (dataContext.iHHSDeviceDetected == true)
            {
                RequestUpload(1);
            }
        }

        private void CheckBank0Button_Click(object sender, RoutedEventArgs e)
        {
            if (dataContext.iHHSDeviceDetected == true)
            {

            }
        }

        private void CheckBank1Button_Click(object sender, RoutedEventArgs e)
        {
            if (dataContext.iHHSDeviceDetected == true)
            {
               
            }
        }

        private void SendBank0Button_Click(object sender, RoutedEventArgs e)
        {
            // Run, Send and Browse for the bank are disabled before the download starts. The end
            // of the download in HandleControlMessage enables Send and Browse again and sets Run
            // from the checksum result.
            this.RunBank0Button.IsEnabled = false;
            this.SendBank0Button.IsEnabled = false;
            this.BrowseBank0FileButton.IsEnabled = false;
            if (dataContext.iHHSDeviceDetected == true)
            {
                SendImage(false, 0);
            }
        }

        private void SendBank1Button_Click(object sender, RoutedEventArgs e)
        {
            this.RunBank1Button.IsEnabled = false;
            this.SendBank1Button.IsEnabled = false;
            this.BrowseBank1FileButton.IsEnabled = false;
            if (dataContext.iHHSDeviceDetected == true)
            {
                SendImage(false, 1);
            }
        }


        private void ZeroBank0Button_Click(object sender, RoutedEventArgs e)
        {
            // Zero mode sends zero-filled reports for the image part but still sends the header
            // from the loaded file. Afterwards Run stays disabled, since enableButton is set only
            // for file downloads.
            if (dataContext.iHHSDeviceDetected == true)
            {
                SendImage(true, 0);
            }
        }

        private void ZeroBank1Button_Click(object sender, RoutedEventArgs e)
        {
            if (dataContext.iHHSDeviceDetected == true)
            {
                SendImage(true, 1);
            }
        }
     }
}
