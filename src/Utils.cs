/*
 * Static helpers for gameplay and device code. It offers proximity tests against a 0.3 threshold,
 * either in 3D or on the horizontal XZ plane, and a near-zero speed test. It also renders a camera
 * to a screen-sized texture, reads and writes files under Application.persistentDataPath, formats
 * seconds as clock strings, and matches the device model against a fixed list.
 */
using System.IO;
using UnityEngine;

public static class Utils 
{
	private static float nearDistance = 0.3f;
	
	public static readonly float directionChangeSpeed = 0.1f;
	public static bool isNear(Vector3 positionA, Vector3 positionB)
	{
		// The comparison is strict, so two points exactly 0.3 apart are not near.
		return Vector3.Distance(positionA,positionB)<nearDistance;
	}

	public static bool isNear2D(Vector3 positionA, Vector3 positionB)
	{
		return isNear2D(positionA,positionB,nearDistance);
	}
	
	public static bool isNear2D(Vector3 positionA, Vector3 positionB, float distance)
	{
		// Y is ignored. For (0,5,0) and (0.2,0,0.2) the planar distance is about 0.283, so the
		// result is true.
		return Vector2.Distance(new Vector2(positionA.x,positionA.z),new Vector2(positionB.x,positionB.z))<distance;
	}

	private static float nullSpeed = 0.01f;
	
	public static bool noSpeed (float speed)
	{
		// The test is inclusive and has no lower bound, so 0.01 and any negative speed both count
		// as no speed.
		if(speed<=nullSpeed) return true;
		else return false;
	}

	public static float computeDirection(Vector3 start, Vector3 end)
	{
		return 0;
	}
	
	//Take a screenshot according the capture camera your give in parameters
	public static Texture2D TakeScreenShot (Camera camera)
	{
		int width = Screen.width;
		int height = Screen.height;
		// The render texture has a 24-bit depth buffer so the camera renders with depth testing.
		RenderTexture renderTexture = new RenderTexture(width, height,24);
		camera.targetTexture = renderTexture;

		Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false); 
				
		camera.Render();
		
		// ReadPixels copies from the active render texture, so it must be set after Render and
		// before the read.
		RenderTexture.active = renderTexture; 
		
		screenShot.ReadPixels(new Rect( 0, 0,width,height), 0, 0); 

		// Apply pushes the CPU-side pixels to the GPU copy of the texture.
		screenShot.Apply();
				
		// The camera goes back to rendering to the screen before the temporary render texture is
		// destroyed.
		camera.targetTexture = null;

		RenderTexture.active = null;
		Object.Destroy(renderTexture);

		return screenShot;
	}
	#region Persistant datas
	public static void WritePersistantFile(string filename, byte[] bytes)
	{
		File.WriteAllBytes(PersistantFilePath(filename),bytes);
	}
	
	public static string PersistantFilePath(string filename)
	{
		return Application.persistentDataPath+"/"+filename;
	}
	
	public static bool PersistantFileExists(string filename)
	{
		return File.Exists(PersistantFilePath(filename));
	}
	
	public static void CopyFileToPersistantDirectory(string path)
	{
		// The file name is the text after the last '/'. "a/b/c.txt" gives "c.txt", and a path
		// without '/' is used whole. An existing file is overwritten.
		string[] parts = path.Split('/');
		string filename = parts[parts.Length-1];
		
		WritePersistantFile(filename,File.ReadAllBytes(path));
	}
	#endregion
	#region Helpers
	
	
	public static string FormatTime(float time)
	{
		// Fractions are truncated, so 125.7 gives "02:05". Minutes are not capped, so 6000 gives
		// "100:00".
		int sec = (int)time % 60;
		int min = (int)time / 60;
		return string.Format("{0:00}:{1:00}", min, sec);
	}

	public static string FormatTimeWithHours(float time)
	{
		int sec = (int)time % 60;
		int min = (int)time / 60;
		// For 3725 this gives sec 5, min 62 and hour 1, then min becomes 2, for "1:02:05".
		int hour = min / 60;

		min -= hour * 60;

		return string.Format("{0}:{1:00}:{2:00}", hour, min, sec);
	}
	#endregion
    #region Platforms

	private static string[] XperiaRef = 
	{		
		"LT22i","ST25i","ST25a","SGPT111US","S","MT27i","ST27i","ST27a","LT29i","SO-04D","LT30a","LT30at","LT30p",
		"LT25h","LT25c","SO-01e","SG1","C6602","C6603","C6606","C6616","L36h","SO-02E","C6502","C6503","C6506","L35h",
		"SGP321","SGP351","SGP361","SGP341","SGP311_(16)","SGP311_(32)","SO-03E","C5302","XL39h","C5303","C5306","M35c",
		"M35h","M35t","C5502","C5503","M36h","SO-04E","IS11S","LT15i","LT15a","SO-01C","LT18a","LT18i","SO-02C","WT19a",
		"WT19i","MT11a","MT11i","MT15i","MT15a","MK16i","MT16a","SK17i","MK16a","U20i","U20a","WT18i","X10i","X10a",
		"SO-01B","E10i","E10a","ST17i","ST17a","E15i","E15a","E16i","ST15i","ST15a","S51SE","ST18a","S0-03C","ST18i","R800i","R800a",
		"R800at","Z1i","R800x","SO-01D","LT26i","LT28at","LT28i","ST21i","ST21a","ST21i2","ST21a2","ST23i","ST23a","ST26i","ST26a",
		"SO-03D","IS12S","LT26w","C1604","C1605","C1504","C1505","C2104","C2105","S36h","C2004","C2005","C1904","C1905","C6902","C6903","C6906",
		"C6916","C6943","C6802","C6806","C6833","C6843"
		
	};

    public static bool IsXperiaDevice()
    {
        foreach (string xf in XperiaRef)
        {
            string model = SystemInfo.deviceModel;
            // Both are case-sensitive substring tests. The model must contain the manufacturer
            // string and also any one listed entry.
            if (SystemInfo.deviceModel.Contains("Sony") && SystemInfo.deviceModel.Contains(xf))
            {
                return true;
            }
        }

        return false;
    }

    #endregion

}
