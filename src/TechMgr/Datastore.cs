using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

namespace TechMgr
{
    /// <summary>
    /// Keeps one instance of each model type: read from its XML file under
    /// Application.persistentDataPath the first time it is asked for, or made new when there is none.
    /// The XML is read back without running the model's constructor, so the lists that a
    /// constructor fills are not filled twice.
    /// </summary>
    public static class Datastore
    {
        private static readonly Dictionary<Type, object> s_models = new Dictionary<Type, object>();

        public static GameDb GameDb
        {
            get { return GetModel<GameDb>(); }
        }

        public static T GetModel<T>() where T : class, new()
        {
            object model;
            if (!s_models.TryGetValue(typeof(T), out model))
            {
                model = LoadModelFromDisk<T>() ?? new T();
                s_models[typeof(T)] = model;
            }
            return (T)model;
        }

        public static void SaveModelToDisk<T>() where T : class, new()
        {
            WriteModel(typeof(T), GetModel<T>());
            if (OGKey.EnableOGDatastoreCountLog) Debug.Log("[Datastore] Saved " + typeof(T).Name);
        }

        public static void __DeleteModelFromDisk<T>() where T : class, new()
        {
            File.Delete(ModelPath(typeof(T)));
            s_models.Remove(typeof(T));
        }

        /// <summary>
        /// Forgets the models in memory, so each is read from disk again when next asked for.
        /// </summary>
        public static void LoadModelsFromDisk()
        {
            s_models.Clear();
        }

        /// <summary>
        /// Writes every model in memory.
        /// </summary>
        public static void SaveAllModelsToDisk()
        {
            foreach (KeyValuePair<Type, object> model in s_models)
            {
                WriteModel(model.Key, model.Value);
            }
        }

        private static T LoadModelFromDisk<T>() where T : class
        {
            string path = ModelPath(typeof(T));
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("[Datastore] Unable to read " + path + ": " + e.Message);
                return null;
            }
        }

        private static void WriteModel(Type type, object model)
        {
            using (FileStream stream = File.Create(ModelPath(type)))
            {
                new DataContractSerializer(type).WriteObject(stream, model);
            }
        }

        private static string ModelPath(Type type)
        {
            return Path.Combine(Application.persistentDataPath, type.Name + ".xml");
        }
    }
}
