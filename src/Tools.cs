/*
 * Static helpers for building the UI lists and loading packaged data files. AddItemGameobject and
 * DeleteAllChildren fill and clear layout parents, while ObtainLoadPath returns a path in
 * persistent storage, first copying the file there from the app package if it is not yet present.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.UIElements;


public class Tools
{
    public static GameObject AddItemGameobject(GameObject o, GameObject parent)
    {
        GameObject obj = GameObject.Instantiate(o);
        // SetParent keeps world position by default, so local position and scale are reset
        // afterwards to place the clone at the parent's origin at unit scale.
        obj.transform.SetParent(parent.transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        return obj;
    }

    public static void DeleteAllChildren(Transform parentTrans)
    {
        // Children are collected first so the Transform being enumerated is not changed during the
        // loop.
        List<GameObject> l = new List<GameObject>();
        foreach (Transform child in parentTrans)
        {
            l.Add(child.gameObject);
        }
        l.ForEach((child) => { GameObject.Destroy(child); });
    }

    public static string ObtainLoadPath(string fileName)
    {
        Debug.LogWarning("[debug][Tools][ObtainLoadPath] fileName:" + fileName);
        string filePath = Application.persistentDataPath + "/" + fileName;
        if (!File.Exists(filePath))
        {   
            // Builds a jar URL into the APK's assets folder and spins on isDone, blocking the
            // calling thread until the read ends; once a copy exists, later calls never read from
            // the package again.
            WWW www = new WWW("jar:file://" + Application.dataPath + "!/assets/" + fileName);
            while (!www.isDone) ; 
            // A failed read writes nothing, so the next call asks the APK again.
            if (string.IsNullOrEmpty(www.error))
            {
                File.WriteAllBytes(filePath, www.bytes); 
            }
        }
        Debug.LogWarning("[debug][Tools][ObtainLoadPath] filePath:" + filePath);
        // Returns the path even when the copy failed, so a caller's file read then fails on the
        // missing file.
        return filePath; 
    }
}
