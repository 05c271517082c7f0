/*
 * Sends one DSP firmware file to a Q3 drive as a series of protobuf chunks and ends the stream
 * with a CRC32 of the whole file. Update loads the file, sets the progress total from the chunk
 * count and hands off to SendChunks. SendChunks computes the CRC alongside the transfer while
 * holding back the last data chunk. AppendCRCToEnd then decides how the 4 CRC bytes join that
 * held-back chunk. Every packet goes through the two SendChunk overloads, which wrap the bytes and
 * issue one request/response per chunk, and the reporter's completed count doubles as the chunk
 * offset, so sends must stay strictly sequential.
 */
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Threading.Tasks;

using NLog;

using SYVETEC.MagExplorer.DriveModels.Q3Drives.Utilities;
using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities;
using SYVETEC.MagExplorer.Utilities.Utilities;

using com.syvetec.q3.serial_com;
using Google.Protobuf;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DFU;

internal class Q3DSPUpdateMethod
{
    private readonly FirmwarePackage.UnloadedFirmwareFile firmwareFile;
    private readonly TaskProgressReporter reporter;
    private readonly NLog.Logger logger;
    /// <summary>
    /// Chunk capacity cached for all instances; zero means it has not been read yet.
    /// </summary>
    private static uint _bufferSize;

    public Q3DSPUpdateMethod(FirmwarePackage.UnloadedFirmwareFile unloadedFile, TaskProgressReporter baseReporter)
    {
        firmwareFile = unloadedFile;
        reporter = baseReporter.MakeSubtask(String.Format(Resources.DriveComs.UpdatingCPUMethodCpuIdCoreMethodUpdateId, unloadedFile.FileMetadata.FilePath, Method.cpuId, Method.updateId));
        logger = NLog.LogManager.GetCurrentClassLogger();
    }

    private Q3DSPMethod Method => (Q3DSPMethod)firmwareFile.FileMetadata.FlashMethod;

    /// <summary>
    /// Reads the nanopb max_size option of the chunk message's field at index 1 and caches it on
    /// first use. That option bounds how many bytes one Firmware_Chunk may carry.
    /// </summary>
    private static uint BufferSize
    {
        get
        {
            if (_bufferSize == 0)
            {
                _bufferSize = (uint)com.syvetec.q3.serial_com.Firmware_Chunk.Descriptor.Fields[1] // Value
                                                                .GetOptions()
                                                                .GetExtension(NanopbExtensions.Nanopb)
                                                                .MaxSize;
            }

            return _bufferSize;
        }
    }

    public async Task Update(IQ3Com com)
    {
        var loaded = await firmwareFile.Load().AllowContextSwitch();
        logger.Debug($"Writing File {firmwareFile.FileMetadata.FilePath} which is {loaded.FileData.Length} bytes long");


        var chunkCount = loaded.ChunkCount(BufferSize);
        logger.Debug($"Proceding to send {chunkCount} firmware chunks to the drive");
        reporter.UpdateTotal((int)chunkCount);



        await SendChunks(com, loaded, chunkCount)
                        .ConfigureAwait(false);
        reporter.Finish();
    }

    private async Task SendChunks(IQ3Com com, FirmwarePackage.FirmwareFile loaded, uint chunkCount)
    {
        var CRC = new Q3CRC32();
        var crcTask = CRC.UpdateAsync(loaded.FileData)
            .AllowContextSwitch();
        // Holds the chunk read on the previous iteration; it starts empty, so the first pass sends
        // nothing.
        ReadOnlyMemory<byte> buffer = default;

        async Task SendPreviousChunk()
        {
            if (buffer.IsEmpty)
            {
                // do nothing
                return;
            }
            await SendChunk(com, chunkCount, buffer)
                .AllowContextSwitch();
            reporter.Increment();
            logger.Debug($"sent {reporter.Complete}/{chunkCount} firmware chunks to the drive");
        }

        // Each chunk is sent one iteration late, so after the loop the last chunk is still unsent
        // in buffer and can carry the CRC. For an empty file, buffer stays empty and only the 4
        // CRC bytes go out.
        foreach (var nextBuffer in loaded.Chunked((int)BufferSize))
        {
            await SendPreviousChunk()
            .AllowContextSwitch();
            buffer = nextBuffer;
        }
        // The CRC task was started before the loop and ran alongside the sends; it must finish and
        // be padded before Crc is read.
        await crcTask;
        CRC.ApplyPadding(4);
        logger.Debug($"CRC Calculated: ${CRC.Crc}");

        await AppendCRCToEnd(com, chunkCount, buffer, CRC.Crc)
            .AllowContextSwitch();
    }

    private async Task AppendCRCToEnd(IQ3Com com, uint chunkCount, ReadOnlyMemory<byte> remainder, uint CRC)
    {
        // There are three cases by remainder length: exactly full, too full for 4 more bytes, or
        // room for the CRC. Example with BufferSize 256: a 256-byte remainder is sent, followed by
        // a 4-byte CRC chunk; 254 goes to the split path; 100 is sent as one 104-byte chunk.
        if (remainder.Length == BufferSize)
        {
            // Then we don't have room to put 
            // the crc in, so we have to send
            // the rest of it in the buffer then
            // send the crc in the next packet
            await SendChunk(com, chunkCount, remainder)
                .AllowContextSwitch();
            reporter.Increment();
            // Clearing the remainder lets the fall-through code below send a chunk holding only
            // the CRC.
            remainder = default;
        }
        else if (remainder.Length > BufferSize - 4)
        {
            // if the remainder can't accommodate all 4 bytes
            // of the crc, we have to send the data and pad then send the crc
            await AppendCRCToEndCRCSplit(com, chunkCount, remainder, CRC)
                .AllowContextSwitch();
            return;
        }

        // otherwise the remainder and the crc will fit 
        var buffer = new Memory<byte>(new byte[remainder.Length + 4]);

        remainder.CopyTo(buffer);

        // The CRC is written little-endian directly after the data bytes.
        BinaryPrimitives.WriteUInt32LittleEndian((buffer.Span)[remainder.Length..], CRC);
        await SendChunk(com, chunkCount, buffer)
                        .AllowContextSwitch();
        reporter.Increment();
    }

    private async Task AppendCRCToEndCRCSplit(IQ3Com com, uint chunkCount, ReadOnlyMemory<byte> remainder, uint CRC)
    {
        var crcBuffer = new Memory<byte>(new byte[4]);
        BinaryPrimitives.WriteUInt32LittleEndian(crcBuffer.Span, CRC);

        // Example with BufferSize 256 and a 254-byte remainder: the first packet is full, holding
        // the data plus CRC bytes 0 and 1, and the second packet holds CRC bytes 2 and 3. Each
        // packet increments progress so the chunk offsets keep counting.
        var firstBuffer = new Memory<byte>(new byte[BufferSize]);
        remainder.CopyTo(firstBuffer);
        crcBuffer[0..(int)(BufferSize - remainder.Length)].CopyTo(firstBuffer[(remainder.Length)..]);
        await SendChunk(com, chunkCount, firstBuffer)
                      .AllowContextSwitch();
        reporter.Increment();

        var second = crcBuffer[(int)(BufferSize - remainder.Length)..];
        await SendChunk(com, chunkCount, second)
                .AllowContextSwitch();
        reporter.Increment();

    }
    private async Task SendChunk(IQ3Com com, uint chunkCount, ReadOnlyMemory<byte> buffer)
    {

        // UnsafeWrap wraps the memory without copying it, so the bytes must not change until the
        // request has been sent.
        var chunk = new Firmware_Chunk
        {
            Value = UnsafeByteOperations.UnsafeWrap(buffer)
        };
        // The chunk number comes from reporter.Complete, which each caller increments after a
        // send, giving offsets 0, 1, 2 and so on.
        await SendChunk(com,
                        (uint)buffer.Length,
                        reporter.Complete,
                        chunkCount,
                        chunk)
        .AllowContextSwitch();
    }

    private async Task SendChunk(IQ3Com com, uint size, uint chunkNumber, uint chunkCount, Firmware_Chunk chunk)
    {
        // The CPU and update ids come from the file's flash method, cast to protobuf enums, and
        // every chunk repeats the total count.
        var request = new DSPFirmwareUpdate.Request_DSP_Update_Data()
        {
            MCpuId = (DSP_CPU_ID)Method.cpuId,
            MDeviceId = (DSP_Firmware_Update_ID)Method.updateId,
            MTotalChunks = chunkCount,
            MChunkSize = size,
            MChunkOffset = chunkNumber,
            MChunk = chunk

        };
        var response = await com.WriteRead<
                                DSPFirmwareUpdate.Request_DSP_Update_Data,
                                DSPFirmwareUpdate.Response_DSP_Update_Data
                                >(request)
                                .AllowContextSwitch();
    }
}
