/*
 * Tests S3Example against the stubbed engine and S3. The constructor points S3_ROOT and
 * PERSISTENT_DATA_PATH at a fresh temp folder, seeds PlayerPrefs, redirects the console and adds
 * the component, whose Awake runs at once. Each test then either drives FrameLoop.Run, which runs
 * Start and the coroutines, or calls the upload methods directly, and checks the files under the
 * S3 folder and the captured log. FrameLoop's lists and PlayerPrefs are static, so whatever one
 * test leaves behind would reach the next unless Dispose drains it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using AdvancedInspector;
using AWSSDK.Examples;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test has its own S3 folder holding "bucket", and a source folder with two files and a sub-folder.
/// </summary>
public class S3ExampleTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own uniquely named folder
    /// and Stored never sees another test's files.
    /// </summary>
    readonly string root = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter log = new StringWriter();
    readonly StringWriter errors = new StringWriter();
    readonly S3Example example;

    public S3ExampleTests()
    {
        // The stub maps bucket "bucket" to root/s3/bucket, created just below; a bucket name with
        // no folder there fails as NoSuchBucket.
        Environment.SetEnvironmentVariable("S3_ROOT", root + "/s3");
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", root);
        Directory.CreateDirectory(root + "/s3/bucket");
        Directory.CreateDirectory(root + "/source/sub");
        File.WriteAllText(root + "/source/a.txt", "first");
        File.WriteAllBytes(root + "/source/b.bin", new byte[] { 0, 1, 255 });
        File.WriteAllText(root + "/source/sub/c.txt", "nested");
        PlayerPrefs.SetString("s3_UploadSourcePath", root + "/source/");
        PlayerPrefs.SetString("s3_UploadDestinationPath", "builds/");
        PlayerPrefs.SetString("canUpload", "true");
        // The stub's Debug.Log writes to Console.Out and LogError to Console.Error, so log and
        // errors capture them.
        Console.SetOut(log);
        Console.SetError(errors);
        var gameObject = new GameObject();
        // Start waits for FrameLoop.Run, so a test can still change fields or PlayerPrefs before
        // the upload logic reads them.
        example = gameObject.AddComponent<S3Example>();
        example.S3BucketName = "bucket";
        example.ResultText = gameObject.AddComponent<UnityEngine.UI.Text>();
    }

    public void Dispose()
    {
        // Starts what a test left unstarted, without an upload, so that no later test runs it.
        PlayerPrefs.SetString("canUpload", "false");
        FrameLoop.Run();
        Directory.Delete(root, true);
    }

    string[] Stored()
    {
        // The list is sorted, so the assertions don't depend on the order in which the file system
        // enumerates files.
        return Directory.GetFiles(root + "/s3", "*", SearchOption.AllDirectories)
            .Select(f => Path.GetRelativePath(root + "/s3", f)).OrderBy(f => f).ToArray();
    }

    [Fact]
    public void StartUploadsTheSourceFolderAfterThreeSeconds()
    {
        var watch = Stopwatch.StartNew();
        FrameLoop.Run();

        // The margin below three seconds leaves room for clock resolution.
        Assert.True(watch.Elapsed >= TimeSpan.FromSeconds(2.9));
        // sub/c.txt is absent, so only the top-level files of the source folder are sent, under
        // the "builds/" prefix.
        Assert.Equal(new[] { "bucket/builds/a.txt", "bucket/builds/b.bin" }, Stored());
        Assert.Equal(File.ReadAllBytes(root + "/source/b.bin"), File.ReadAllBytes(root + "/s3/bucket/builds/b.bin"));
        Assert.Equal("false", PlayerPrefs.GetString("canUpload"));
        Assert.Contains("Upload Source Path: " + root + "/source/", log.ToString());
    }

    [Fact]
    public void PostObjectStoresTheSampleFileAndReportsProgress()
    {
        example.SampleFileName = "sample.txt";
        example.PostObject("");

        // The stored object holds no bytes, and ResultText keeps all three progress lines joined
        // by newlines.
        Assert.Equal(new[] { "bucket/TestBuild/sample.txt" }, Stored());
        Assert.Empty(File.ReadAllBytes(root + "/s3/bucket/TestBuild/sample.txt"));
        Assert.Equal("Retrieving the file\nCreating request object\nMaking HTTP post call", example.ResultText.text);
    }

    [Fact]
    public void SettingTypesKeepTheirDocumentedValues()
    {
        Assert.Equal(5, (int)(MyEnum.FirstValue | MyEnum.ThirdValue));
        Assert.NotNull(typeof(MyEnum).GetCustomAttribute<InspectAttribute>());
        // The zero value of ByteEnum has no name.
        Assert.False(Enum.IsDefined(default(ByteEnum)));
        Assert.Equal(TargetServerTypes.Test, default(TargetServerTypes));
        Assert.Equal(new[] { 1, 4, 2 }, new[] { (int)FontTypes.CCBellyLaugh, (int)PopUpTypes.Hover, (int)TMPFontAssetTypes.CCBellyLaughSDF });
        Assert.Equal(typeof(CodeObjects.DataStructures.DigitsArray), typeof(BigInteger).GetField("m_digits", BindingFlags.Instance | BindingFlags.NonPublic).FieldType);
    }

    [Fact]
    public void StartUploadsNothingUnlessCanUploadIsExactlyTrue()
    {
        // Only the exact lowercase "true" allows an upload, and the value is left as it was.
        PlayerPrefs.SetString("canUpload", "True");
        FrameLoop.Run();

        Assert.Empty(Stored());
        Assert.Equal("True", PlayerPrefs.GetString("canUpload"));
    }

    [Fact]
    public void DelayedPostAgainWithinTheWaitUploadsOnce()
    {
        example.DelayedPost();
        FrameLoop.Run();

        // Splitting on the phrase gives one more piece than it has matches, so two posts, one per
        // top-level file, leave three pieces.
        Assert.Equal(2, log.ToString().Split("posted to bucket").Length - 1);
    }

    [Fact]
    public void EmptyFolderSendsNothingAndMissingFolderThrows()
    {
        Directory.CreateDirectory(root + "/empty");
        example.PostMultipleObjects(root + "/empty/");
        // An empty folder sends nothing, while a folder that does not exist throws instead of
        // logging.
        Assert.Throws<DirectoryNotFoundException>(() => example.PostMultipleObjects(root + "/missing/"));

        Assert.Empty(Stored());
        Assert.DoesNotContain("Making HTTP post call", log.ToString());
    }

    [Fact]
    public void MissingBucketLogsTheFailureAndWritesNothing()
    {
        // With no folder root/s3/missing, each put is reported to the callback and logged to
        // errors rather than thrown.
        example.S3BucketName = "missing";
        example.SampleFileName = "sample.txt";
        example.PostMultipleObjects(root + "/source/");
        example.PostObject("");

        Assert.Empty(Stored());
        Assert.Contains("Exception while posting the result object", errors.ToString());
        Assert.Contains("receieved error NoSuchBucket", errors.ToString());
    }
}
