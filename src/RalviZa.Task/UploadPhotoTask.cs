/*
 * Uploads a photo together with its status text as multipart form data.
 */
using System;
using System.IO;
using System.Net.Http;
using RalviZa.Entity;

namespace RalviZa.Task
{
    /// <summary>
    /// 上传照片并发布文字
    /// </summary>
    public class UploadPhotoTask : BaseTask<Status>
    {
        public void ExcuteTask(String account, String password, Stream photo, String status)
        {
            // Rewinds the stream so the whole photo is sent even if it was read before; this needs
            // a seekable stream.
            photo.Position = 0;
            MultipartFormDataContent form = new MultipartFormDataContent();
            // The file part is named photo and always carries the file name photo.jpg.
            form.Add(new StreamContent(photo), "photo", "photo.jpg");
            form.Add(new StringContent(status), "status");
            Post(account, password, "photos/upload.xml", form);
        }
    }
}
