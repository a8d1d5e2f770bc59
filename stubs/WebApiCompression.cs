// Stand-in for Microsoft.AspNet.WebApi.Extensions.Compression.Server and System.Net.Http.Extensions.Compression.Core (not served):
// a Web API message handler that gzip- or deflate-compresses responses for clients that accept it (Accept-Encoding, by quality),
// leaving small bodies (under 860 bytes) and already encoded ones alone, and that decompresses gzip/deflate request bodies.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Extensions.Compression.Core.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace System.Net.Http.Extensions.Compression.Core.Interfaces
{
    public interface ICompressor
    {
        string EncodingType { get; }

        Task<long> Compress(Stream source, Stream destination);

        Task Decompress(Stream source, Stream destination);
    }
}

namespace System.Net.Http.Extensions.Compression.Core.Compressors
{
    public abstract class BaseCompressor : ICompressor
    {
        public abstract string EncodingType { get; }

        protected abstract Stream CreateCompressionStream(Stream output);

        protected abstract Stream CreateDecompressionStream(Stream input);

        public async Task<long> Compress(Stream source, Stream destination)
        {
            var start = destination.CanSeek ? destination.Position : 0;
            using (var compressed = CreateCompressionStream(destination))
            {
                await source.CopyToAsync(compressed);
            }
            return destination.CanSeek ? destination.Position - start : -1;
        }

        public async Task Decompress(Stream source, Stream destination)
        {
            using (var decompressed = CreateDecompressionStream(source))
            {
                await decompressed.CopyToAsync(destination);
            }
        }
    }

    public class GZipCompressor : BaseCompressor
    {
        public override string EncodingType => "gzip";

        protected override Stream CreateCompressionStream(Stream output) => new GZipStream(output, CompressionMode.Compress, true);

        protected override Stream CreateDecompressionStream(Stream input) => new GZipStream(input, CompressionMode.Decompress, true);
    }

    public class DeflateCompressor : BaseCompressor
    {
        public override string EncodingType => "deflate";

        protected override Stream CreateCompressionStream(Stream output) => new DeflateStream(output, CompressionMode.Compress, true);

        protected override Stream CreateDecompressionStream(Stream input) => new DeflateStream(input, CompressionMode.Decompress, true);
    }
}

namespace Microsoft.AspNet.WebApi.Extensions.Compression.Server
{
    public class ServerCompressionHandler : DelegatingHandler
    {
        private readonly ICompressor[] _compressors;
        private readonly int _contentSizeThreshold;

        public ServerCompressionHandler(params ICompressor[] compressors) : this(860, compressors)
        {
        }

        public ServerCompressionHandler(int contentSizeThreshold, params ICompressor[] compressors)
        {
            _contentSizeThreshold = contentSizeThreshold;
            _compressors = compressors ?? new ICompressor[0];
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            await DecompressRequestAsync(request);
            var response = await base.SendAsync(request, cancellationToken);
            if (response?.Content == null || response.Content.Headers.ContentEncoding.Any())
            {
                return response;
            }
            var compressor = Choose(request);
            if (compressor == null)
            {
                return response;
            }
            var body = await response.Content.ReadAsByteArrayAsync();
            if (body.Length < _contentSizeThreshold)
            {
                return response;
            }
            var output = new MemoryStream();
            using (var input = new MemoryStream(body))
            {
                await compressor.Compress(input, output);
            }
            var compressed = new ByteArrayContent(output.ToArray());
            foreach (var header in response.Content.Headers.Where(h => h.Key != "Content-Length" && h.Key != "Content-Encoding"))
            {
                compressed.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            compressed.Headers.ContentEncoding.Add(compressor.EncodingType);
            response.Content = compressed;
            response.Headers.Vary.Add("Accept-Encoding");
            return response;
        }

        // The accepted encoding of highest quality that a compressor makes ("*" takes the first compressor).
        private ICompressor Choose(HttpRequestMessage request)
        {
            foreach (var accepted in request.Headers.AcceptEncoding.Where(e => (e.Quality ?? 1.0) > 0).OrderByDescending(e => e.Quality ?? 1.0))
            {
                var compressor = accepted.Value == "*"
                    ? _compressors.FirstOrDefault()
                    : _compressors.FirstOrDefault(c => string.Equals(c.EncodingType, accepted.Value, StringComparison.OrdinalIgnoreCase));
                if (compressor != null)
                {
                    return compressor;
                }
            }
            return null;
        }

        private async Task DecompressRequestAsync(HttpRequestMessage request)
        {
            var encoding = request.Content?.Headers.ContentEncoding.FirstOrDefault();
            var compressor = encoding == null
                ? null
                : _compressors.FirstOrDefault(c => string.Equals(c.EncodingType, encoding, StringComparison.OrdinalIgnoreCase));
            if (compressor == null)
            {
                return;
            }
            var output = new MemoryStream();
            using (var input = await request.Content.ReadAsStreamAsync())
            {
                await compressor.Decompress(input, output);
            }
            var decompressed = new ByteArrayContent(output.ToArray());
            foreach (var header in request.Content.Headers.Where(h => h.Key != "Content-Length" && h.Key != "Content-Encoding"))
            {
                decompressed.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            request.Content = decompressed;
        }
    }
}
