/*
 * Loads a level file and turns it into a loaded GameLevel, or returns null when no JSON text is
 * found.
 */
namespace Assets.Scripts.Level
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using MiniJSON;
    using UnityEngine;

    public class LoadJsonData
    {
        public LoadJsonData()
        {
        }


        public GameLevel Init(string filePath)
        {
            GameLevel result = null;

            string json = null;

            // Load json, if not null
            TextAsset textAsset = (TextAsset)Resources.Load(filePath);
            // Resources.Load is tried first. Only when it finds nothing is filePath read as a
            // plain file path, and any read error is logged and treated as no file.
            if (textAsset == null)
            {
                try
                {
                    if (File.Exists(filePath))
                    {
                        using (var reader = new StreamReader(filePath))
                        {
                            json = reader.ReadToEnd();
                        }
                    }
                }
                catch (Exception e)
                {
                    json = null;
                    Debug.Log(e.Message);
                }
            }
            else
            {
                json = textAsset.text;
            }

            // Get json, if not null
            if (json != null)
            {
                // MiniJSON yields a Dictionary<string, object> for a JSON object; the cast assumes
                // the file's top level is an object.
                var jsonObject = Json.Deserialize(json);                                       // convert json to Dictionary

                var saveInfoDictionary = (Dictionary<string, object>)jsonObject;

                result = new GameLevel(saveInfoDictionary);
                result.Load();
            }
            return result;
        }
    }
}
