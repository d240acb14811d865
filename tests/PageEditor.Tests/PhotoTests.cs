/*
 * Tests the photo store: Kh_photoBFOrm's insert, update and delete calls, which report failure
 * through a ref error string, and the text-SQL methods that Kh_photoBFOrm and Manager both offer.
 * Pictures are told apart by width and colour, and each test works on new customer numbers from
 * Db.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using CheckUpBE;
using Xunit;

namespace PageEditor.Tests
{
    public class PhotoTests
    {
        private readonly Kh_photoBFOrm _photos = new Kh_photoBFOrm();

        /// <summary>
        /// Makes a PNG that is width pixels wide and three high, in one colour. The Graphics is
        /// disposed before Save, so the fill is finished when written.
        /// </summary>
        internal static byte[] Picture(int width, Color color)
        {
            using (var bitmap = new Bitmap(width, 3))
            using (var stream = new MemoryStream())
            {
                using (var g = Graphics.FromImage(bitmap))
                    g.Clear(color);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        [Fact]
        public void APhotoIsInsertedUpdatedAndDeletedThroughTheProcedures()
        {
            int cid = Db.NewNumber();
            string error = "";
            // On success error stays empty. The last argument is the worker number that failures
            // are logged under.
            _photos.Insert(new Kh_photoBE { Cid = cid, Photo = Picture(4, Color.Red), Create_by = 7, Use_state_id = 1, Photo_memo = "正面" }, ref error, 7);
            Assert.Equal("", error);
            Assert.Equal(4, _photos.GetImageByCid(cid).Width);
            var row = _photos.GetDateByID(cid).Rows[0];
            Assert.Equal(7, row["create_by"]);
            Assert.Equal("正面", row["photo_memo"]);

            _photos.UpDate(new Kh_photoBE { Cid = cid, Photo = Picture(6, Color.Blue), Modify_by = 8 }, ref error, 8);
            Assert.Equal("", error);
            Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)_photos.GetImageByCid(cid)).GetPixel(0, 0).ToArgb());
            Assert.Equal(8, _photos.GetPhotoByCId(cid).Rows[0]["modify_by"]);

            _photos.Delete(new Kh_photoBE { Cid = cid }, ref error, 8);
            Assert.Equal("", error);
            Assert.Null(_photos.GetImageByCid(cid));
        }

        [Fact]
        public void AFailingProcedureGivesItsErrorTextAndLogsIt()
        {
            int cid = Db.NewNumber(), worker = Db.NewNumber();
            string error = "";
            // No photo exists for this cid, so update and delete fail. error is reset before each
            // call so each assert sees one call's text.
            _photos.UpDate(new Kh_photoBE { Cid = cid, Photo = Picture(2, Color.Red) }, ref error, worker);
            Assert.Equal("未找到要修改的照片", error);
            error = "";
            _photos.Delete(new Kh_photoBE { Cid = cid }, ref error, worker);
            Assert.Equal("未找到要删除的照片", error);
            error = "";
            // Insert with no Photo fails as well.
            _photos.Insert(new Kh_photoBE { Cid = cid }, ref error, worker);
            Assert.Equal("照片插入失败", error);
            // The worker number is new, so exactly these three failures sit under it in
            // c_error_log.
            Assert.Equal(3, Db.Count($"select count(*) from c_error_log where worker_id = {worker}"));
        }

        [Fact]
        public void PhotoRowsByTextSql()
        {
            int cid = Db.NewNumber();
            string error = "";
            _photos.Insert(new Kh_photoBE { Cid = cid, Photo = Picture(2, Color.Red) }, ref error, 1);
            // A second photo at a far-off cid checks that lookup and delete touch only their own
            // cid.
            _photos.Insert(new Kh_photoBE { Cid = cid + 1000000, Photo = Picture(2, Color.Red) }, ref error, 1);
            var manager = new Manager();
            Assert.Equal(1, manager.GetPhotoByCId(cid).Rows.Count);

            Assert.Equal("", _photos.DeleteKhPic(cid));
            Assert.Equal(0, _photos.GetPhotoByCId(cid).Rows.Count);
            Assert.Equal("", manager.DeleteKhPic(cid + 1000000));
            Assert.Equal(0, manager.GetPhotoByCId(cid + 1000000).Rows.Count);

            // The same add-then-update checks run against Kh_photoBFOrm, then Manager, and both
            // are read back through Kh_photoBFOrm.
            foreach (var (add, update) in new (Func<Kh_photoBE, string>, Func<Kh_photoBE, string>)[] { (_photos.AddKhPic, _photos.UpdateKhPic), (manager.AddKhPic, manager.UpdateKhPic) })
            {
                var photo = new Kh_photoBE { Cid = cid = Db.NewNumber(), Photo = Picture(2, Color.Red), Create_by = 3, Modify_by = 3, Photo_memo = "正面" };
                Assert.Equal("", add(photo));
                Assert.Equal(2, _photos.GetImageByCid(cid).Width);
                photo.Photo = Picture(5, Color.Blue);
                photo.Modify_by = 4;
                Assert.Equal("", update(photo));
                Assert.Equal(5, _photos.GetImageByCid(cid).Width);
                var row = _photos.GetDateByID(cid).Rows[0];
                // use_state_id was never set on the photo yet reads back as 1. modify_by shows the
                // update's 4 while create_by keeps 3.
                Assert.Equal(new object[] { 3, 4, 1, "正面" }, new[] { row["create_by"], row["modify_by"], row["use_state_id"], row["photo_memo"] });
                Assert.NotEqual(DBNull.Value, row["modifytime"]);
            }
        }
    }
}
