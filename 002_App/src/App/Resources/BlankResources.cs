// Writes the .resources files beside this file: blank placeholder images of the sizes and counts
// the code indexes (the image lists, the status bar panels, the tray icons, the version icon).
// Not part of the program. Rebuild from this folder with:
//   mcs -r:System.Drawing -r:System.Windows.Forms BlankResources.cs && mono BlankResources.exe && rm BlankResources.exe
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

class BlankResources
{
	// An image list in the "MSFt" form that ImageListStreamer reads: the signature, then
	// (count, byte) pairs of a 28-byte header followed by a BMP of the images, four to a row.
	[Serializable]
	class ImageStream : ISerializable
	{
		private byte[] data;

		public ImageStream(int count, int size)
		{
			MemoryStream plain = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(plain);
			writer.Write((ushort)0x4C49);
			writer.Write((ushort)0x101);
			writer.Write((ushort)count);
			writer.Write((ushort)count);
			writer.Write((ushort)4);
			writer.Write((ushort)size);
			writer.Write((ushort)size);
			writer.Write(0xFFFFFFFF);
			writer.Write((ushort)0);
			for (int i = 0; i < 4; i++)
				writer.Write((short)-1);
			using (Bitmap strip = Blank(size * 4, size * ((count + 3) / 4)))
				strip.Save(plain, ImageFormat.Bmp);

			MemoryStream packed = new MemoryStream();
			packed.Write(new byte[] { (byte)'M', (byte)'S', (byte)'F', (byte)'t' }, 0, 4);
			byte[] bytes = plain.ToArray();
			for (int i = 0; i < bytes.Length; )
			{
				int run = 1;
				while (i + run < bytes.Length && run < 255 && bytes[i + run] == bytes[i])
					run++;
				packed.WriteByte((byte)run);
				packed.WriteByte(bytes[i]);
				i += run;
			}
			data = packed.ToArray();
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.SetType(typeof(ImageListStreamer));
			info.AddValue("Data", data);
		}
	}

	static Bitmap Blank(int width, int height)
	{
		Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
		using (Graphics g = Graphics.FromImage(bitmap))
			g.Clear(Color.FromArgb(240, 240, 240));
		return bitmap;
	}

	static void AddImageList(ResourceWriter writer, string name, int count)
	{
		MemoryStream stream = new MemoryStream();
		new BinaryFormatter().Serialize(stream, new ImageStream(count, 16));
		writer.AddResourceData(name, typeof(ImageListStreamer).AssemblyQualifiedName, stream.ToArray());
	}

	static void Main()
	{
		using (ResourceWriter writer = new ResourceWriter("ImageLists.resources"))
		{
			AddImageList(writer, "_ConnectionIcon.ImageStream", 5);
			AddImageList(writer, "_ExecutionIcon.ImageStream", 10);
			AddImageList(writer, "_MenuIcon.ImageStream", 29);
			AddImageList(writer, "_SettingTreeIcon.ImageStream", 3);
			AddImageList(writer, "_WizardIcon.ImageStream", 2);
			AddImageList(writer, "_ForwardStatusIcon.ImageStream", 8);
		}
		using (ResourceWriter writer = new ResourceWriter("TransferStatusBar.resources"))
		{
			foreach (string name in new string[] { "_SendRatePanel.Image", "_ReceiveRatePanel.Image", "_ForwardStatusPanel.Image", "_ForwardLengthPanel.Image" })
				writer.AddResource(name, Blank(16, 16));
		}
		// The tray icon's images (the batch run's tray), 7 of each kind.
		using (ResourceWriter writer = new ResourceWriter("TrayIcons.resources"))
		{
			AddImageList(writer, "_TryIcons16.ImageStream", 7);
			AddImageList(writer, "_TryIcons256.ImageStream", 7);
		}
		using (ResourceWriter writer = new ResourceWriter("AppInfo.resources"))
		{
			writer.AddResource("$this.AppIconImage", Blank(32, 32));
		}
	}
}
