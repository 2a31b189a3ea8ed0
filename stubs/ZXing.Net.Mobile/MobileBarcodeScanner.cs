// Stand-in for the ZXing.Net.Mobile package (not served here): the scanner reads the camera's
// frame from the file named by VALLADOR_CAMERA, a binary PGM (P5) greyscale image, and decodes it
// with the ZXing.Net package in the formats asked for. Nothing found answers null, as a
// cancelled scan does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; }
    }

    public class MobileBarcodeScanner
    {
        public string TopText { get; set; }

        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            return Task.Run(() =>
            {
                byte[] frame = File.ReadAllBytes(Environment.GetEnvironmentVariable("VALLADOR_CAMERA"));
                int offset = 0;
                string magic = ReadToken(frame, ref offset);
                int width = int.Parse(ReadToken(frame, ref offset));
                int height = int.Parse(ReadToken(frame, ref offset));
                ReadToken(frame, ref offset);
                // One whitespace byte separates the header from the pixels.
                offset++;
                if (magic != "P5" || frame.Length - offset < width * height)
                {
                    throw new InvalidDataException("The camera frame is not a binary PGM image.");
                }

                byte[] pixels = new byte[width * height];
                Array.Copy(frame, offset, pixels, 0, pixels.Length);

                BarcodeReaderGeneric reader = new BarcodeReaderGeneric();
                reader.Options.PossibleFormats = options.PossibleFormats;
                return reader.Decode(new RGBLuminanceSource(pixels, width, height, RGBLuminanceSource.BitmapFormat.Gray8));
            });
        }

        static string ReadToken(byte[] data, ref int offset)
        {
            StringBuilder token = new StringBuilder();
            while (offset < data.Length)
            {
                char c = (char)data[offset];
                if (c == '#')
                {
                    while (offset < data.Length && data[offset] != '\n')
                    {
                        offset++;
                    }
                }
                else if (char.IsWhiteSpace(c))
                {
                    if (token.Length > 0)
                    {
                        break;
                    }
                    offset++;
                }
                else
                {
                    token.Append(c);
                    offset++;
                }
            }
            return token.ToString();
        }
    }
}
