/*
 * Keeps the shop price configuration as a hashtable parsed with PListManager from a file in
 * persistent storage. On Awake it loads the stored file, first seeding it from a bundled resource
 * when the file is absent or not well-formed XML, then downloads a fresh copy from the server,
 * stores it and loads again. Subscribers to configurationChanged are called after each load.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class ConfigurationUpdater : MonoBehaviour
{
	private Hashtable configuration;
	
	IEnumerator DlPricesFile(){
	  WWW url = new WWW(ServerUtils.ShopPricesUrl);
	  yield return url;
	  // Only a response with no error and a non-empty body replaces the stored file; otherwise the
	  // earlier copy stays in use.
	  if(url!=null && url.error==null && url.bytes.Length>0){
	    Utils.WritePersistantFile(ServerUtils.PriceFilename, url.bytes);
		LoadConfiguration();
		if(configurationChanged!=null){
		  configurationChanged();
		}
	  }
	}	
	
	/// <summary>
	/// Returns true when the stored text fails to parse as XML, which an empty file also does;
	/// resolving external resources is switched off for the parse.
	/// </summary>
	bool EmptyFile() {
		StreamReader r = new StreamReader(Utils.PersistantFilePath(ServerUtils.PriceFilename));
		string codexContent = r.ReadToEnd();
		r.Close();

		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.XmlResolver = null;
		try{
			doc.LoadXml(codexContent);
		}catch (System.Xml.XmlException){
			return(true);
		}
		return(false);
	} 
	
	
	void RelocateFilesIfNeeded(){
		if((!Utils.PersistantFileExists(ServerUtils.PriceFilename)) || EmptyFile()){
			CopyFiles();
		}	
	}
	
	
	void CopyFiles(){
		var staticConfigurationFile = Resources.Load("Conf/pricesv2", typeof(TextAsset)) as TextAsset;
		Utils.WritePersistantFile(ServerUtils.PriceFilename, staticConfigurationFile.bytes);
	}
    
	public delegate void ConfigurationChanged();
	
	public ConfigurationChanged configurationChanged;
    public Hashtable Configuration{
      get { return configuration; }
    }
	
	public void LoadConfiguration(){
	  // Serialises loads on this instance so the file copy and parse of two calls do not
	  // interleave.
	  lock(this){
      RelocateFilesIfNeeded();
      configuration = new Hashtable();
      // The bundled copy is written and parsed when the stored file fails to parse.
      if(!PListManager.ParsePListFile(Utils.PersistantFilePath(ServerUtils.PriceFilename), ref configuration)){
      	CopyFiles();
      	PListManager.ParsePListFile(Utils.PersistantFilePath(ServerUtils.PriceFilename), ref configuration);
      }
      if(configurationChanged!=null){
		  configurationChanged();
	  }
	  }
  	}
    
  	void Awake()
  	{
		// Loading first makes Configuration available at once, before the download coroutine
		// finishes.
		LoadConfiguration();
		StartCoroutine(DlPricesFile());
  	}
}
