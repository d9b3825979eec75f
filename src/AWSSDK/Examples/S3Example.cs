/*
 * Uploads files to an S3 bucket from a Unity scene, signing requests with Cognito identity-pool
 * credentials. On Start, SetMainThread attaches the SDK's Unity initializer, switches HTTP to
 * UnityWebRequest, sets console logging, and reads the source and destination paths from
 * PlayerPrefs. If the "canUpload" preference is "true", it clears that flag and starts a coroutine
 * that calls PostMultipleObjects three seconds later. PostMultipleObjects lists the files in the
 * source directory and sends one PutObject request per file, logging each result in a callback.
 * The credentials and the S3 client are built on first use and then reused, while PostObject
 * uploads a single sample file from persistentDataPath.
 */
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace AWSSDK.Examples
{
    public class S3Example : MonoBehaviour
    {
        public string IdentityPoolId = "";
        /// <summary>
        /// Regions are stored as system names such as "us-east-1"; the private properties below
        /// convert them with RegionEndpoint.GetBySystemName on every read.
        /// </summary>
        public string CognitoIdentityRegion = RegionEndpoint.USEast1.SystemName;
        public string S3Region = RegionEndpoint.USEast1.SystemName;
        public string S3BucketName;
        public string SampleFileName;
        public UnityEngine.UI.Text ResultText;


        /// <summary>
        /// Filled lazily by the Client and Credentials properties, so the first upload creates them
        /// and later uploads reuse them.
        /// </summary>
        private IAmazonS3 _s3Client;
        private AWSCredentials _credentials;

        /// <summary>
        /// Set in SetMainThread from PlayerPrefs; both are joined to file names by plain
        /// concatenation, so each must already end with a separator or prefix character.
        /// </summary>
        private string s3_UploadSourcePath = "";
        private string s3_UploadDestinationPath = "";

        private RegionEndpoint _CognitoIdentityRegion
        {
            get { return RegionEndpoint.GetBySystemName(CognitoIdentityRegion); }
        }
        private RegionEndpoint _S3Region
        {
            get { return RegionEndpoint.GetBySystemName(S3Region); }
        }

        private void Awake()
        {
            // Awake runs before Start, so any UnityInitializer already on this object is removed
            // before SetMainThread attaches one again.
            UnityEngine.Object.Destroy(this.GetComponent<Amazon.UnityInitializer>());
        }

        void Start()
        {
            SetMainThread();
        }

        public void SetMainThread()
        {
            Amazon.UnityInitializer.AttachToGameObject(this.gameObject);

            // This is set before any request is made; Client is only constructed on first use,
            // after this line has run.
            AWSConfigs.HttpClient = AWSConfigs.HttpClientOption.UnityWebRequest;

            var loggingconfig = AWSConfigs.LoggingConfig;
            loggingconfig.LogTo = Amazon.LoggingOptions.Console;
            loggingconfig.LogMetrics = true;
            loggingconfig.LogResponses = ResponseLoggingOption.Always;
            // Logged response bodies are capped at 4096 bytes (1024 * 4).
            loggingconfig.LogResponsesSizeLimit = 1024 * 4;
            loggingconfig.LogMetricsFormat = LogMetricsFormatOption.JSON;

            s3_UploadSourcePath = PlayerPrefs.GetString("s3_UploadSourcePath");
            s3_UploadDestinationPath = PlayerPrefs.GetString("s3_UploadDestinationPath");
            ConsoleProDebugger.Log_Test("Upload Source Path: " + s3_UploadSourcePath);

            // The flag is reset before the upload is scheduled, so a later Start uploads again
            // only if the preference is set back to "true".
            if (PlayerPrefs.GetString("canUpload") == "true")
            {
                PlayerPrefs.SetString("canUpload", "false");
                DelayedPost();
            }
        }
        
        public void DelayedPost()
        {
            // Stopping the coroutine by name first means repeated calls restart the three-second
            // wait instead of queueing several uploads.
            StopCoroutine("IE_DelayedPost");
            StartCoroutine("IE_DelayedPost");
        }

        IEnumerator IE_DelayedPost()
        {
            yield return new WaitForSeconds(3);
            // Reads the field as it is when the wait ends, not when DelayedPost was called.
            PostMultipleObjects(s3_UploadSourcePath);
        }

        private AWSCredentials Credentials
        {
            get
            {
                if (_credentials == null)
                {
                    // Built only once, so changes to IdentityPoolId or CognitoIdentityRegion after
                    // the first access have no effect.
                    _credentials = new Amazon.CognitoIdentity.CognitoAWSCredentials(IdentityPoolId, _CognitoIdentityRegion);
                }
                return _credentials;
            }
        }

        private IAmazonS3 Client
        {
            get
            {
                if (_s3Client == null)
                {
                    // Like the credentials, the region is fixed when this client is first created.
                    _s3Client = new Amazon.S3.AmazonS3Client(Credentials, _S3Region);
                }
                return _s3Client;
            }
        }

        public void PostMultipleObjects(string s3_UploadSourcePath)
        {
            Debug.Log("/// Retrieving multiple files ///");
            List<string> fileNames = GetFileNames(s3_UploadSourcePath);
            for (int i=0; i <fileNames.Count; i++)
            {
                // The path is source directory plus file name, e.g. "C:/data/" and "a.txt" give
                // "C:/data/a.txt".
                FileStream file = new FileStream(s3_UploadSourcePath + fileNames[i], FileMode.Open, FileAccess.Read, FileShare.Read);
                Debug.Log("Creating request object");

                // The key uses the same concatenation, e.g. destination "builds/" and "a.txt" give
                // the key "builds/a.txt".
                PutObjectRequest request = new PutObjectRequest
                {
                    BucketName = S3BucketName,
                    Key = s3_UploadDestinationPath + fileNames[i],
                    InputStream = file,
                    // Added an Access Control List (ACL) to allow public read.
                    CannedACL = S3CannedACL.PublicRead,
                };

                Debug.Log("Making HTTP post call");

                // The call returns at once; the loop starts every upload back to back, and each
                // callback reports its own outcome.
                Client.PutObjectAsync(request, (responseObj) =>
                {
                    if (responseObj.Exception == null)
                    {
                        Debug.Log(string.Format("\nobject {0} posted to bucket {1}",
                           responseObj.Request.Key,
                           responseObj.Request.BucketName));
                    }
                    else
                    {
                        Debug.LogError("\nException while posting the result object");
                    }
                });
            }
        }



        public void PostObject(string s3_UploadSourcePath)
        {
            ResultText.text = "Retrieving the file";

            //To illustrate, we are using one of the installed files. 
            //The API can get the file information using the absolute path.
            string fileName = GetFileHelper();
            // The sample file is opened from persistentDataPath, where GetFileHelper has just
            // created it if it was missing.
            FileStream file = new FileStream(Application.persistentDataPath + Path.DirectorySeparatorChar + fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

            ResultText.text += "\nCreating request object";
            PutObjectRequest request = new PutObjectRequest
            {
                BucketName = S3BucketName,
                Key = "TestBuild/" + fileName,
                InputStream = file,
                // Added an Access Control List (ACL) to allow public read.
                CannedACL = S3CannedACL.PublicRead,
            };

            ResultText.text += "\nMaking HTTP post call";

            Client.PutObjectAsync(request, (responseObj) =>
            {
                if (responseObj.Exception == null)
                {
                    Debug.Log(string.Format("\nobject {0} posted to bucket {1}",
                       responseObj.Request.Key,
                       responseObj.Request.BucketName));
                }
                else
                {
                    Debug.LogError("\nException while posting the result object");
                    // Unlike the multi-file path, this callback also logs the exception message.
                    Debug.LogError(string.Format("\n receieved error {0}", responseObj.Exception.Message));
                }
            });
        }

        private List<string> GetFileNames(string parentDirectoryPath)
        {
            List<string> fileNames = new List<string>();
            // With the default search option, GetFiles returns only files directly in this
            // directory, not in subdirectories.
            var filePaths = Directory.GetFiles(parentDirectoryPath, "*.*");
            for (int i = 0; i < filePaths.Length; i++)
            {
                // Splitting on the system's separators keeps only the last segment, e.g.
                // ".../out/a.txt" gives "a.txt".
                string[] pathSegments = filePaths[i].Split(GetDirectorySplitChar(), Path.AltDirectorySeparatorChar);
                // GetFiles returns file paths, so the last segment is the file name.
                string fileName = pathSegments[pathSegments.Length - 1];
                fileNames.Add(fileName);
                Debug.Log("FilePath: " + filePaths[i]);
                Debug.Log("FileName: " + fileName);
            }
            return fileNames;
        }

        public char GetDirectorySplitChar()
        {
            char split;
            // The check looks for "Mac" anywhere in the operating system description string.
            if (SystemInfo.operatingSystem.Contains("Mac"))
            {
                //Sets the File Directory for a Specific Mac OS
                split = '/';
            }
            else
            {
                //Otherwise returns The Default OS - Directory Split Char
                split = Path.DirectorySeparatorChar;
            }
            return split;
            
        }

        private string GetFileHelper()
        {
            // Returns SampleFileName after making sure a file of that name exists under
            // persistentDataPath, creating an empty one if needed.
            string fileName = SampleFileName;


            # region  File Generator
            // Generates a File if One Doesnt Exist Yet
            if (!File.Exists(Application.persistentDataPath + Path.DirectorySeparatorChar + fileName))
            {
                using (StreamWriter writer = File.CreateText(Application.persistentDataPath + Path.DirectorySeparatorChar + fileName))
                {
                    writer.Close();
                }
            }
            #endregion
            return fileName;
        }
    }
}
