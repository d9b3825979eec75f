// Does the engine's part for S3Example: the build step's PlayerPrefs, the scene object, the frame
// loop, and the sample button.
using AWSSDK.Examples;
using UnityEngine;

if (args.Length < 3)
{
    System.Console.Error.WriteLine("usage: S3Upload BUCKET SOURCE_FOLDER/ DESTINATION_PREFIX/ [SAMPLE_FILE]");
    return 2;
}
PlayerPrefs.SetString("s3_UploadSourcePath", args[1]);
PlayerPrefs.SetString("s3_UploadDestinationPath", args[2]);
PlayerPrefs.SetString("canUpload", "true");

var gameObject = new GameObject();
var example = gameObject.AddComponent<S3Example>();
example.S3BucketName = args[0];
example.ResultText = gameObject.AddComponent<UnityEngine.UI.Text>();
FrameLoop.Run();

if (args.Length > 3)
{
    example.SampleFileName = args[3];
    example.PostObject(args[1]);
    System.Console.WriteLine(example.ResultText.text);
}
return 0;
