// The game server's stand-in: the files the client downloads by plain GET — the eleven catalogue JSON files
// (GET /resources/<name>.json, from Resources/*.json embedded in this assembly), a blank placeholder PNG for
// any path ending in .png/.jpg/.gif (item icons, avatars, the 192x192/http/<host>/<path> small copies), and a
// placeholder page for any path ending in .html (agreement.html, privacy_en.html, ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace GameServer
{
    public static class ResourceFiles
    {
        const string ResourcePrefix = "Resources/";

        /// <summary>File name (e.g. "items.json") to its bytes, as embedded from Resources/.</summary>
        public static readonly IReadOnlyDictionary<string, byte[]> Catalogues = LoadCatalogues();

        /// <summary>The image every image path gets: a 4x4 fully transparent RGBA PNG.</summary>
        public static readonly byte[] PlaceholderPng = CreateBlankPng(4, 4);

        /// <summary>Adds the GET routes. The image and page route is a catch-all, so any more specific
        /// route mapped elsewhere (commands, websocket, map tiles) takes precedence over it.</summary>
        public static void Map(WebApplication app)
        {
            app.MapGet("/resources/{file}", ServeCatalogue);
            app.MapGet("/{**path}", ServeImageOrPage);
        }

        static Task ServeCatalogue(HttpContext http)
        {
            string file = (string)http.Request.RouteValues["file"];
            byte[] bytes;
            if (file == null || !Catalogues.TryGetValue(file, out bytes))
            {
                http.Response.StatusCode = 404;
                return Task.CompletedTask;
            }
            http.Response.ContentType = "application/json; charset=utf-8";
            return http.Response.Body.WriteAsync(bytes, 0, bytes.Length);
        }

        static Task ServeImageOrPage(HttpContext http)
        {
            string path = http.Request.Path.Value ?? "";
            if (EndsWith(path, ".png") || EndsWith(path, ".jpg") || EndsWith(path, ".gif"))
            {
                http.Response.ContentType = "image/png";
                return http.Response.Body.WriteAsync(PlaceholderPng, 0, PlaceholderPng.Length);
            }
            if (EndsWith(path, ".html"))
            {
                http.Response.ContentType = "text/html; charset=utf-8";
                return http.Response.WriteAsync("<html><head><title>" + Path.GetFileNameWithoutExtension(path) +
                    "</title></head><body><p>Placeholder page.</p></body></html>");
            }
            http.Response.StatusCode = 404;
            return Task.CompletedTask;
        }

        static bool EndsWith(string path, string extension)
        {
            return path.EndsWith(extension, StringComparison.OrdinalIgnoreCase);
        }

        static IReadOnlyDictionary<string, byte[]> LoadCatalogues()
        {
            var files = new Dictionary<string, byte[]>(StringComparer.Ordinal);
            Assembly assembly = typeof(ResourceFiles).Assembly;
            foreach (string name in assembly.GetManifestResourceNames())
            {
                if (!name.StartsWith(ResourcePrefix, StringComparison.Ordinal)) continue;
                using (Stream stream = assembly.GetManifestResourceStream(name))
                using (var copy = new MemoryStream())
                {
                    stream.CopyTo(copy);
                    files[name.Substring(ResourcePrefix.Length)] = copy.ToArray();
                }
            }
            return files;
        }

        // ---- the placeholder PNG: signature, IHDR (RGBA, 8 bits), one zlib IDAT of zero bytes, IEND ----

        static byte[] CreateBlankPng(int width, int height)
        {
            // Each row: filter byte 0, then width transparent pixels (all four channels 0).
            var raw = new byte[height * (1 + width * 4)];
            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
                zlib.Write(raw, 0, raw.Length);

            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;  // bit depth
            header[9] = 6;  // colour type: RGBA

            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBigEndian(head, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            stream.Write(head, 0, head.Length);
            stream.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc32Step(crc, head[i]);
            foreach (byte b in data) crc = Crc32Step(crc, b);
            var tail = new byte[4];
            WriteBigEndian(tail, 0, crc ^ 0xFFFFFFFF);
            stream.Write(tail, 0, tail.Length);
        }

        static uint Crc32Step(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++)
                crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }

        static void WriteBigEndian(byte[] buffer, int at, uint value)
        {
            buffer[at] = (byte)(value >> 24);
            buffer[at + 1] = (byte)(value >> 16);
            buffer[at + 2] = (byte)(value >> 8);
            buffer[at + 3] = (byte)value;
        }
    }
}
