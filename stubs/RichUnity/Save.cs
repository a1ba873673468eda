// Stand-in for the game's RichUnity utility plug-in: Assets.Plugins.RichUnity.Save (written from the game's calls).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Assets.Plugins.RichUnity.Save.Data;
using UnityEngine;

namespace Assets.Plugins.RichUnity.Save
{
    /// <summary>
    /// Persistent holder of the game's saved data, kept by its Loaders (set by the scene): Load(sceneName) asks
    /// every loader to load what that scene needs, Save writes them all. The first instance stays, later copies
    /// destroy themselves.
    /// </summary>
    public class DataSaveManager : MonoBehaviour
    {
        public static DataSaveManager Instance { get; private set; }

        public List<DataLoader> Loaders = new List<DataLoader>();

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this.gameObject);
            }
            else if (Instance != this)
            {
                Destroy(this.gameObject);
            }
        }

        /// <summary>The loaded data of type T; null while its loader has none.</summary>
        public T GetData<T>() where T : class, IData
        {
            foreach (DataLoader loader in this.Loaders)
            {
                if (loader.DataType == typeof(T))
                {
                    return (T) loader.LoadedData;
                }
            }
            return null;
        }

        public T GetDataLoader<T>() where T : DataLoader
        {
            foreach (DataLoader loader in this.Loaders)
            {
                if (loader is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public void Save()
        {
            foreach (DataLoader loader in this.Loaders)
            {
                loader.Save();
            }
        }

        /// <summary>True when every loader could read what it needed (a missing file is fresh data, not a failure).</summary>
        public bool Load(string sceneName)
        {
            bool loaded = true;
            foreach (DataLoader loader in this.Loaders)
            {
                loaded &= loader.Load(sceneName);
            }
            return loaded;
        }
    }

    /// <summary>
    /// Keeps one data object and its file, named after the data class (StableData.json) under
    /// Application.persistentDataPath, written as JSON of the fields the engine would save (public or
    /// [SerializeField], not [NonSerialized]).
    /// </summary>
    public abstract class DataLoader
    {
        public abstract Type DataType { get; }

        /// <summary>The data in memory; null while nothing is loaded.</summary>
        public abstract IData LoadedData { get; }

        public string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, this.DataType.Name + ".json"); }
        }

        public bool SourceExists
        {
            get { return File.Exists(this.FilePath); }
        }

        public virtual void DeleteSource()
        {
            if (this.SourceExists)
            {
                File.Delete(this.FilePath);
            }
        }

        /// <summary>Writes the data in memory, if any.</summary>
        public abstract void Save();

        /// <summary>Loads what the scene needs; false when the file could not be read.</summary>
        public abstract bool Load(string sceneName);

        protected static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            WriteIndented = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SavedFieldsOnly } }
        };

        /// <summary>Objects are written as the fields the engine saves, and nothing else.</summary>
        private static void SavedFieldsOnly(JsonTypeInfo typeInfo)
        {
            if (typeInfo.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }

            // A field of a base class may hold a derived record (a food item in a list of play items): the record
            // keeps its class, written as "$type".
            foreach (Type derived in typeInfo.Type.Assembly.GetTypes())
            {
                if (derived.IsSubclassOf(typeInfo.Type) && !derived.IsAbstract && typeInfo.Type.IsDefined(typeof(SerializableAttribute)))
                {
                    typeInfo.PolymorphismOptions = typeInfo.PolymorphismOptions ?? new JsonPolymorphismOptions();
                    typeInfo.PolymorphismOptions.DerivedTypes.Add(new JsonDerivedType(derived, derived.FullName));
                }
            }

            typeInfo.Properties.Clear();
            for (Type type = typeInfo.Type; type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        JsonPropertyInfo property = typeInfo.CreateJsonPropertyInfo(field.FieldType, field.Name);
                        property.Get = field.GetValue;
                        property.Set = field.SetValue;
                        typeInfo.Properties.Add(property);
                    }
                }
            }
        }
    }

    /// <summary>A DataLoader of one data class; a missing file loads as new T().</summary>
    public abstract class DataLoader<T> : DataLoader where T : class, IData, new()
    {
        public T Data;

        public override Type DataType
        {
            get { return typeof(T); }
        }

        public override IData LoadedData
        {
            get { return this.Data; }
        }

        public override void Save()
        {
            if (this.Data != null)
            {
                File.WriteAllText(this.FilePath, JsonSerializer.Serialize(this.Data, JsonOptions));
            }
        }

        /// <summary>Replaces the data in memory by the file's (new T() when there is no file); false if unreadable.</summary>
        protected bool LoadSource()
        {
            try
            {
                this.Data = this.SourceExists ? JsonSerializer.Deserialize<T>(File.ReadAllText(this.FilePath), JsonOptions) : new T();
                return true;
            }
            catch (Exception exception) when (exception is IOException || exception is JsonException)
            {
                return false;
            }
        }
    }
}
