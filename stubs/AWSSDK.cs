// Stand-in for the AWS SDK for Unity, which can't be had here: only the members the scripts call.
// Sign-in asks no service, and S3 is a local folder: each bucket is a folder under the environment
// variable S3_ROOT, else the working directory.
using System;
using System.IO;
using System.Net;
using Amazon.Runtime;
using Amazon.S3.Model;
using UnityEngine;

namespace Amazon
{
    public class RegionEndpoint
    {
        public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");

        public string SystemName { get; private set; }

        RegionEndpoint(string systemName)
        {
            SystemName = systemName;
        }

        public static RegionEndpoint GetBySystemName(string systemName)
        {
            return new RegionEndpoint(systemName);
        }
    }

    public enum LoggingOptions { Console }
    public enum ResponseLoggingOption { Always }
    public enum LogMetricsFormatOption { JSON }

    public class LoggingConfig
    {
        public LoggingOptions LogTo { get; set; }
        public bool LogMetrics { get; set; }
        public ResponseLoggingOption LogResponses { get; set; }
        public int LogResponsesSizeLimit { get; set; }
        public LogMetricsFormatOption LogMetricsFormat { get; set; }
    }

    public static class AWSConfigs
    {
        public enum HttpClientOption { UnityWebRequest }

        public static HttpClientOption HttpClient { get; set; }
        public static LoggingConfig LoggingConfig { get; } = new LoggingConfig();
    }

    public class UnityInitializer : MonoBehaviour
    {
        public static void AttachToGameObject(GameObject gameObject)
        {
            gameObject.AddComponent<UnityInitializer>();
        }
    }
}

namespace Amazon.Runtime
{
    public abstract class AWSCredentials
    {
    }

    public class AmazonServiceResult<TRequest, TResponse>
    {
        public TRequest Request { get; private set; }
        public TResponse Response { get; private set; }
        public Exception Exception { get; private set; }

        public AmazonServiceResult(TRequest request, TResponse response, Exception exception)
        {
            Request = request;
            Response = response;
            Exception = exception;
        }
    }

    public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> responseObject);
}

namespace Amazon.CognitoIdentity
{
    public class CognitoAWSCredentials : AWSCredentials
    {
        /// <summary>
        /// Both arguments are ignored and no identity pool is contacted, unlike the SDK, which gets
        /// credentials for the pool from Amazon Cognito.
        /// </summary>
        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
        }
    }
}

namespace Amazon.S3
{
    public enum S3CannedACL { PublicRead }

    public interface IAmazonS3
    {
        void PutObjectAsync(PutObjectRequest request, AmazonServiceCallback<PutObjectRequest, PutObjectResponse> callback);
    }

    public class AmazonS3Client : IAmazonS3
    {
        public AmazonS3Client(AWSCredentials credentials, RegionEndpoint region)
        {
        }

        /// <summary>
        /// Writes the stream to the bucket folder under Key and closes it. A bucket without a folder
        /// fails as NoSuchBucket does: the result has the exception and no response, and nothing is written.
        /// </summary>
        public void PutObjectAsync(PutObjectRequest request, AmazonServiceCallback<PutObjectRequest, PutObjectResponse> callback)
        {
            // The callback runs before this method returns, unlike the SDK, where it follows once
            // the request completes; CannedACL is never read, so no access setting is stored.
            string bucket = Path.Combine(Environment.GetEnvironmentVariable("S3_ROOT") ?? Directory.GetCurrentDirectory(), request.BucketName);
            PutObjectResponse response = null;
            Exception exception = null;
            using (request.InputStream)
            {
                if (Directory.Exists(bucket))
                {
                    string path = Path.Combine(bucket, request.Key);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    using (var file = File.Create(path))
                    {
                        request.InputStream.CopyTo(file);
                    }
                    response = new PutObjectResponse { HttpStatusCode = HttpStatusCode.OK };
                }
                else
                {
                    exception = new Exception("NoSuchBucket: the bucket " + request.BucketName + " does not exist");
                }
            }
            callback(new AmazonServiceResult<PutObjectRequest, PutObjectResponse>(request, response, exception));
        }
    }
}

namespace Amazon.S3.Model
{
    public class PutObjectRequest
    {
        public string BucketName { get; set; }
        public string Key { get; set; }
        public Stream InputStream { get; set; }
        public S3CannedACL CannedACL { get; set; }
    }

    public class PutObjectResponse
    {
        public HttpStatusCode HttpStatusCode { get; set; }
    }
}
