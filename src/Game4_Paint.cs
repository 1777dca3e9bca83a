/*
 * Saves the MobilePaint drawing as a PNG. onClickSave shows the loading layer, sets
 * IS_SAVING_PHOTO so repeat taps do nothing, and starts savePhotoAndroid. That coroutine writes
 * the screenshot under persistentDataPath/screenshots/, moves it to a fixed folder on external
 * storage and broadcasts a media-scan intent so Android lists it. On success the layer's first
 * child text becomes "Ok!" and the layer hides 1.5 s later; on an exception the flag is reset, the
 * layer hidden and the exception rethrown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using unitycoder_MobilePaint;
using UnityEngine.UI;

public class Game4_Paint : MonoBehaviour {
	MobilePaint mobilePaint;

	bool IS_SAVING_PHOTO = false;

	public GameObject loadingLayout;

	void Start () {
		// PaintManager.mobilePaint must be set before this Start runs; otherwise only an error is
		// logged.
		this.mobilePaint = PaintManager.mobilePaint;
		if (this.mobilePaint == null)
		{
			Debug.LogError ("MobilePaint not assigned", gameObject);
			return;
		}
	}
		
	public void onClickSave() {
		if (IS_SAVING_PHOTO) {
			return;
		}

		loadingLayout.SetActive (true);
		IS_SAVING_PHOTO = true;

		int paintMode = 0;
		StartCoroutine (savePhotoAndroid (paintMode));
	}

	IEnumerator savePhotoMac(int paintMode) {
		// Waits until rendering has finished so the screenshot holds the complete frame. The yield
		// stays outside the try, since C# allows no yield return in a try block that has a catch.
		yield return new WaitForEndOfFrame ();

		// A relative path, resolved against the process's working directory.
		string path_final = "prova.png";
		try {
			byte[] bytes = this.mobilePaint.GetScreenshot (paintMode).EncodeToPNG ();
		
			print ("Path:" + path_final);

			File.WriteAllBytes (path_final, bytes);
		} catch (System.Exception) {
			IS_SAVING_PHOTO = false;
			finishLoadingLayout ();
			throw;
		}

		IS_SAVING_PHOTO = false;
		this.loadingLayout.transform.GetChild (0).GetComponent<Text> ().text = "Ok!";
		Invoke ("finishLoadingLayout", 1.5f);
    }

	IEnumerator savePhotoAndroid(int paintMode) {
        yield return new WaitForEndOfFrame();

		// A failed save ends the saving state and hides the loading layer, so saving works again.
		try {
            byte[] bytes = this.mobilePaint.GetScreenshot(paintMode).EncodeToPNG();
			string picturePath = "";  

			picturePath = getPhotoDirectory();
			print ("Path:" + picturePath);
			if (!Directory.Exists (picturePath)) {
				//si el dirctorio no existe, lo creo. (sólo la primera vez)
				print ("Create");
				Directory.CreateDirectory (picturePath);
			}
			//ruta donde se guarda 


			picturePath = picturePath + getPhotoName();  
			print ("Path:" + picturePath);
			
			File.WriteAllBytes(picturePath, bytes); 
						
			string path_final = "/mnt/sdcard/DCIM/bradeVan/";
			if(File.Exists (picturePath)){
				if(!Directory.Exists(path_final)){
					print("Create path_final");
					Directory.CreateDirectory(path_final);
				}
				
				path_final = path_final + getPhotoName(); 
				print("MovePhoto");
				print("picturePath: " + picturePath);
				print("path_final: " + path_final);
				File.Move(picturePath, path_final);
			}else{
				print ("No Existe la imagen");
			}

			AndroidJavaClass classPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
			AndroidJavaObject objActivity = classPlayer.GetStatic<AndroidJavaObject>("currentActivity"); 
			//parse the newly created or changed file into android 
			AndroidJavaClass classUri = new AndroidJavaClass("android.net.Uri"); 
			AndroidJavaObject objIntent = new AndroidJavaObject("android.content.Intent", new object[2]{"android.intent.action.MEDIA_SCANNER_SCAN_FILE", 
				classUri.CallStatic<AndroidJavaObject>("parse", "file://" + path_final)}); 
			objActivity.Call ("sendBroadcast", objIntent);
		} catch (System.Exception) {
			IS_SAVING_PHOTO = false;
			finishLoadingLayout ();
			throw;
		}

		IS_SAVING_PHOTO = false;
		this.loadingLayout.transform.GetChild (0).GetComponent<Text> ().text = "Ok!";
		Invoke ("finishLoadingLayout", 1.5f);
    }



	public static string getPhotoName()
	{
		// Built from local time in the form picture_yyyy-MM-dd_HH-mm-ss.png.
		return string.Format("picture_{0}.png", System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}

	public static string getPhotoDirectory()
    {
        // Ends with a slash so getPhotoName can be appended directly.
        return string.Format("{0}/screenshots/", Application.persistentDataPath);
    }

	public void finishLoadingLayout() {
		this.loadingLayout.SetActive (false);
	}

}
