/*
 * Sends job files to the mail service through HttpDispatcher, either directly or, in JobDataAsync,
 * after first uploading the session's job so that the returned job ID is on the session before the
 * file goes.
 */
using HybridMailApp.BLL.Utilities;
using HybridMailApp.DAL.Models;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace HybridMailApp.DAL
{
    public static class FileDispatcher
    {

        public static async Task UploadAsync(string file, Session s)
        {
            var dispatcher = new HttpDispatcher();
            await dispatcher.SendFile(file, s);
        }

        public static async Task<bool> JobDataAsync(Session s, string file)
        {
            var dispatcher = new HttpDispatcher();

            // Returns false before any request is made when FileLock reports the file as locked.
            if (FileLock.IsFileLocked(new FileInfo(file)))
            {
                return false;
            }

            try
            {
                Session session = await dispatcher.JobUpload(s);
                // Copies only the returned job ID into the caller's session, which SendFile then
                // receives.
                s.Job.JobId = session.Job.JobId;
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: " + e.Message);
                return false;
            }


            try
            {
                await dispatcher.SendFile(file, s);
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: " + e.Message);
                return false;
            }
        }
    }
}
