using System;
using System.Drawing;
using System.IO;
using System.Text;
using GalriTia.bulkWaterMark.Shell;
using GalriTia.Common.Extensions;
using Xunit;

namespace GalriTia.Tests.Shell
{
	public class ProfileThumbnailTests
	{
		/// <summary>
		/// Asked as Explorer's host asks it: the file's stream is set, then the thumbnail is fetched.
		/// </summary>
		private class HostedProfileThumbnail : ProfileThumbnail
		{
			public Bitmap Thumbnail(Stream profileStream)
			{
				SelectedItemStream = profileStream;
				return GetThumbnailImage(256);
			}
		}

		[Fact]
		public void ThumbnailIsTheStoredPreviewAndTheFileIsLetGo()
		{
			byte[] previewBytes;
			using (var preview = new Bitmap(40, 30))
			{
				preview.SetPixel(5, 7, Color.Red);
				previewBytes = preview.ToBytes();
			}

			var stream = new MemoryStream(Encoding.UTF8.GetBytes("<bulkWaterMark.Profile><Preview>" + Convert.ToBase64String(previewBytes) + "</Preview></bulkWaterMark.Profile>"));
			using (var thumbnail = new HostedProfileThumbnail().Thumbnail(stream))
			{
				Assert.Equal(new Size(40, 30), thumbnail.Size);
				Assert.Equal(Color.Red.ToArgb(), thumbnail.GetPixel(5, 7).ToArgb());
			}
			Assert.False(stream.CanRead);
		}

		[Fact]
		public void BrokenProfileGivesNoThumbnailAndTheFileIsLetGo()
		{
			var stream = new MemoryStream(Encoding.UTF8.GetBytes("<bulkWaterMark.Profile><Preview>not base64"));
			Assert.Null(new HostedProfileThumbnail().Thumbnail(stream));
			Assert.False(stream.CanRead);
		}
	}
}
