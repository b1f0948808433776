using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FsprgEmbeddedStore;
using FsprgEmbeddedStore.Model;
using Ixledor.Library;
using Xunit;

namespace Ixledor.Tests.Licensing
{
    public class LicensingTests
    {
        // TR5: a made-up key typed into the licence dialog is refused by the licence service; the copy stays FREE.
        [Fact]
        public void LicenseDialogRefusesMadeUpKey()
        {
            // Controls.Find with true searches the whole control tree, so the boxes are found at
            // any nesting depth.
            using (LicenseDialog dialog = new LicenseDialog(false))
            {
                ((TextBox)dialog.Controls.Find("keyBox", true)[0]).Text = "ABCD-EFGH-1234-5678";
                ((TextBox)dialog.Controls.Find("nameBox", true)[0]).Text = "Jane Doe";
                Assert.False(dialog.ActivateKey());
                Assert.Equal("ERROR: " + Strings.FAULT_FILE_SYSTEM, dialog.Controls.Find("statusLabel", true)[0].Text);
            }
            // The shared instance must still be edition 1 with no stored key, so a refused key
            // leaves nothing behind.
            FeatureFlags2 licensing = FeatureFlags2.GetInstance();
            Assert.Equal(1, licensing.GetEdition());
            Assert.Equal(string.Empty, licensing.GetLicenseKey());
            Assert.False(licensing.IsFeatureAvailable(2));
        }

        // A blank key is answered without asking the licence service.
        [Fact]
        public void BlankKeyIsRefusedWithItsOwnMessage()
        {
            // A fresh instance rather than the shared one, so this case touches no shared licence
            // state.
            FeatureFlags2 licensing = new FeatureFlags2();
            Assert.False(licensing.Activate("   ", "Jane Doe"));
            Assert.Equal(LicenseStatus.ERROR, licensing.GetStatus());
            Assert.Equal(Strings.NO_FILE_NAME, licensing.GetStatusMessage());
        }

        // Revoked ids come from Cache\VFile.dat (Base64 of a deflate stream XORed with 152: count, then the ids);
        // a key holding one of them is reported as LISTED, others as invalid.
        [Theory]
        [InlineData("KEY-1316044800-AB", "LISTED", Strings.NO_SIGNATURE_FOUND)]
        [InlineData("KEY-1316044801-AB", "ERROR", Strings.FAULT_FILE_SYSTEM)]
        public void RevokedIdsFromCacheFile(string key, string status, string message)
        {
            // The file holds three 8-byte longs in BitConverter's order: the count 2, then the ids
            // 1316044800 and 42. The key's middle part 1316044800 is listed, while 1316044801 is
            // not.
            MemoryStream deflated = new MemoryStream();
            // leaveOpen is true so that deflated can still be read after disposing the
            // DeflateStream flushes the compressed data.
            using (DeflateStream zip = new DeflateStream(deflated, CompressionMode.Compress, true))
                foreach (long value in new long[] { 2, 1316044800, 42 })
                    zip.Write(BitConverter.GetBytes(value), 0, 8);
            string file = Directories.Cache + @"\VFile.dat";
            // Directories.Cache is built with backslashes. They are turned into slashes only so
            // the folder can be created on a Unix file system.
            Directory.CreateDirectory(Path.GetDirectoryName(file.Replace('\\', '/')));
            File.WriteAllText(file, Convert.ToBase64String(deflated.ToArray().Select(b => (byte)(b ^ 152)).ToArray()));
            try
            {
                FeatureFlags2 licensing = new FeatureFlags2();
                Assert.False(licensing.Activate(key, "Jane Doe"));
                Assert.Equal(status, licensing.GetStatus().ToString());
                Assert.Equal(message, licensing.GetStatusMessage());
            }
            finally
            {
                // Deleted in finally so the revocation list never carries into later cases.
                File.Delete(file);
            }
        }

        // TR6: the store answers unpaid; only an order set by the test hands on a code, and only for the licence product.
        [Theory]
        [InlineData(null, null)]
        [InlineData("Bezahlung per gültiger Seriennummer", "CODE-42")]
        [InlineData("Gift card", null)]
        public void StoreFormHandsOnOnlyAPaidLicenceCode(string productName, string expectedCode)
        {
            // An order is set only when a product is named. The gift card also carries a code, but
            // it is not the licence product, so neither its code nor its email is handed on.
            if (productName != null)
            {
                Order order = new Order { CustomerEmail = "jane@example.org" };
                order.OrderItems.Add(new OrderItem { ProductName = productName, License = new License { FirstLicenseCode = "CODE-42" } });
                Controller.SetOrderForTest(order);
            }
            StoreCheckoutForm form = new StoreCheckoutForm();
            Assert.Equal(expectedCode, form.GetLicenseCode());
            Assert.Equal(expectedCode == null ? null : "jane@example.org", form.GetCustomerEmail());
            // The form reports OK only when it hands on a code. Otherwise its result stays None.
            Assert.Equal(expectedCode == null ? DialogResult.None : DialogResult.OK, form.DialogResult);
            form.Dispose();
        }

        /// <summary>
        /// Empty input, a single block, and a 56-byte input whose padding byte plus 8 length bytes
        /// (56 + 1 + 8 = 65) spill into a second 64-byte block.
        /// </summary>
        [Theory]
        [InlineData("", "da39a3ee5e6b4b0d3255bfef95601890afd80709")]
        [InlineData("abc", "a9993e364706816aba3e25717850c26c9cd0d89d")]
        [InlineData("abcdbcdecdefdefgefghfghighijhijkijkljklmklmnlmnomnopnopq", "84983e441c3bd26ebaae4aa1f95129e5e54670f1")]
        public void Sha1GivesKnownDigests(string text, string digest)
        {
            Sha1Hasher sha = new Sha1Hasher();
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            sha.HashCore(bytes, 0, bytes.Length);
            // A SHA-1 digest is 20 bytes. HashBlocks finishes the hash and writes the digest from
            // offset 0.
            byte[] result = new byte[20];
            sha.HashBlocks(result, 0);
            // Compared as lowercase hex without the dashes BitConverter puts between bytes.
            Assert.Equal(digest, BitConverter.ToString(result).Replace("-", "").ToLowerInvariant());
        }

        [Fact]
        public void Crc16GivesKnownCheckValue()
        {
            // "123456789" is the customary check input. A single expected value pins the table,
            // initial value and bit order together.
            Assert.Equal(0xBB3D, new Crc16Calculator().ComputeChecksumOfText("123456789"));
        }
    }
}
