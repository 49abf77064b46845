/*
 * Saves screen captures as PNG files, either from the whole drawn frame or from one camera
 * rendered alone into a temporary texture. Opening the photo library, albums or camera and saving
 * to the album are all handed to native iOS functions linked into the app. Base64 text is turned
 * into a texture. The two rect captures are coroutines, so they only run when started with
 * StartCoroutine.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections;
using UnityEngine;

public class ImageUtil
{
	//打开系统相册
	[DllImport("__Internal")]
	private static extern void _iosOpenPhotoLibrary();

	//打开系统相册
	[DllImport("__Internal")]
	private static extern void _iosOpenPhotoAlbums();

	//打开相机
	[DllImport("__Internal")]
	private static extern void _iosOpenCamera();

	//打开系统相册
	[DllImport("__Internal")]
	private static extern void _iosOpenPhotoLibrary_allowsEditing();

	//打开系统相册
	[DllImport("__Internal")]
	private static extern void _iosOpenPhotoAlbums_allowsEditing();

	//打开相机
	[DllImport("__Internal")]
	private static extern void _iosOpenCamera_allowsEditing();

	//保存
	[DllImport("__Internal")]
	private static extern void _iosSaveImageToPhotosAlbum(string readAddr);



	// 截图
	public static void CaptureByUnity(string mFileName)
	{
		Application.CaptureScreenshot(mFileName);
	}

	// 截图(指定区域)
	public static IEnumerator CaptureByRect(Rect mRect, string mFileName)
	{
		// Waiting for the end of the frame makes ReadPixels copy the finished frame rather than a
		// partly drawn buffer.
		yield return new WaitForEndOfFrame();
		var mTexture = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGB24, false);
		mTexture.ReadPixels(mRect, 0, 0);
		mTexture.Apply();
		var bytes = mTexture.EncodeToPNG();
		UnityEngine.Object.Destroy(mTexture);
		File.WriteAllBytes(mFileName, bytes);
	}

	// 截图(不含相机UI)
	public static IEnumerator CaptureByCamera(Camera mCamera, Rect mRect, string mFileName)
	{
		yield return new WaitForEndOfFrame();
		// Only this camera renders into the texture, so UI drawn by other cameras or by overlay
		// canvases is left out.
		var mRender = new RenderTexture((int)mRect.width, (int)mRect.height, 0);
		mCamera.targetTexture = mRender;
		mCamera.Render();
		RenderTexture.active = mRender;

		var mTexture = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGB24, false);
		mTexture.ReadPixels(mRect, 0, 0);
		mTexture.Apply();
		// The targets are reset before the render texture is destroyed, so neither the camera nor
		// later reads point at a freed texture.
		mCamera.targetTexture = null;
		RenderTexture.active = null;
		UnityEngine.Object.Destroy(mRender);

		var bytes = mTexture.EncodeToPNG();
		UnityEngine.Object.Destroy(mTexture);
		File.WriteAllBytes(mFileName, bytes);
	}

	//打开系统相册
	//allowsEditing：可以运行截图
	public static void iosOpenPhotoLibrary(bool allowsEditing = false)
	{
		// The flag only picks which native entry point runs; "__Internal" binds code that is
		// statically linked on iOS.
		if (allowsEditing)
		{
			_iosOpenPhotoLibrary_allowsEditing();
		}
		else
		{
			_iosOpenPhotoLibrary();
		}
	}

	//打开系统相册
	public static void iosOpenPhotoAlbums(bool allowsEditing = false)
	{
		if (allowsEditing)
		{
			_iosOpenPhotoAlbums_allowsEditing();
		}
		else
		{
			_iosOpenPhotoAlbums();
		}
	}

	//打开相机
	public static void iosOpenCamera(bool allowsEditing = false)
	{
		if (allowsEditing)
		{
			_iosOpenCamera_allowsEditing();
		}
		else
		{
			_iosOpenCamera();
		}
	}

	//保存
	public static void iosSaveImageToPhotosAlbum(string readAddr)
	{
		_iosSaveImageToPhotosAlbum(readAddr);
	}

	/// <summary>
	/// Base64转Texture2D
	/// </summary>
	/// <param name="base64"></param>
	/// <returns></returns>
	public static Texture2D Base64StringToTexture2D(string base64)
	{
		// LoadImage resizes this 4x4 placeholder to the decoded image. On bad Base64 or image
		// data, the error is logged and the placeholder is still returned, never null.
		Texture2D texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
		try
		{
			byte[] bytes = Convert.FromBase64String(base64);

			texture.LoadImage(bytes);
		}
		catch (Exception ex)
		{
			Debug.LogError(ex.Message);
		}

		return texture;
	}
}
