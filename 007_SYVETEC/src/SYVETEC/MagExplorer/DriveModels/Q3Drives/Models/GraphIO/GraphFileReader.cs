/*
 * Loads a graph archive back into memory. It reads the graph metadata and the file info JSON
 * entries, then streams the data entry as a sequence of GraphFileData records into a DataSet
 * builder seeded with that metadata. The metadata has to be read before the data because the
 * builder is built from it. A missing data entry, or a data entry that fails verification, raises
 * an IOException with the corrupted-file message.
 */
using System.IO;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using SYVETEC.MagExplorer.Resources.Resources;
using SYVETEC.MagExplorer.Utilities.Utilities;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO;

internal class GraphFileReader : IGraphFileReader
{
    /// <summary>
    /// The graph metadata is read from MetadataFileName and the file info from FileInfo.json, as
    /// GraphReader writes them.
    /// </summary>
    public async Task<Q3GraphFile> ReadGraphFileFile(IArchive zip, CancellationToken token)
    {
        var metadata = await zip.ReadJsonArchiveAsync<GraphFileMetadata>(
            GraphReader.MetadataFileName,
            cancellationToken: token
        );
        var info = await zip.ReadJsonArchiveAsync<FileMetadata>(
            "FileInfo.json",
            cancellationToken: token
        );
        var data = await ReadDataFile(zip, metadata, token);
        return new Q3GraphFile(info, metadata, data);
    }

    private static async Task<IReadOnlyList<Q3GraphFile.DataSet>> ReadDataFile(
        IArchive zip,
        GraphFileMetadata metadata,
        CancellationToken token
    )
    {
        var builder = new Q3GraphFile.DataSet.Builder(metadata);

        var file =
            zip.GetEntry(GraphReader.DataFileName)
            ?? throw new IOException(SharedErrors.CorruptedFile);

        // ReadAndVerifyAsync returns false when the entry does not verify. Any records already
        // added to the builder are then dropped, because the throw leaves the builder unused.
        if (
            !await file.ReadAndVerifyAsync(async stream =>
            {
                await foreach (
                    var data in JsonSerializer.DeserializeAsyncEnumerable<GraphFileData>(
                        stream,
                        cancellationToken: token
                    )
                )
                {
                    // Null elements in the JSON array are skipped rather than passed to the
                    // builder.
                    if (data is not null)
                    {
                        builder.Add(data);
                    }
                }
            })
        )
        {
            throw new IOException(SharedErrors.CorruptedFile);
        }

        return builder.ToDataSets();
    }
}
