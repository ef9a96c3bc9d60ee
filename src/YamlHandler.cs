/*
 * Reads and writes YAML with one shared deserializer and serializer, built once in the static
 * constructor with PascalCase naming. Objects load from a file path, a Resources path or a
 * TextAsset; each loader logs what failed and rethrows the original exception. Saving serializes
 * to a string and then writes the file in one call.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;

namespace burger
{
    public static class YamlHandler
    {
        private static Deserializer yamlDeserializer_s;
        private static Serializer yamlSerializer_s;
        
        /// <summary>
        /// Both sides use the same naming convention, so keys written by SaveYaml match what the
        /// loaders expect.
        /// </summary>
        static YamlHandler()
        {
            var deserializerBuilder = new DeserializerBuilder();
            deserializerBuilder = deserializerBuilder.WithNamingConvention(new PascalCaseNamingConvention());
            yamlDeserializer_s = deserializerBuilder.Build();
            
            var serializerBuilder = new SerializerBuilder();
            serializerBuilder = serializerBuilder.WithNamingConvention(new PascalCaseNamingConvention());
            yamlSerializer_s = serializerBuilder.Build();
        }

        public static T LoadYaml<T>(string filePath)
        {
            try
            {
                using (var reader = new StreamReader(filePath))
                {
                    return yamlDeserializer_s.Deserialize<T>(reader);
                }
            }
            catch (Exception)
            {
                Debug.LogError("Could not load " + filePath);
                // A bare throw keeps the original exception and its stack trace after logging.
                throw;
            }
        }

        public static T LoadYamlResource<T>(string fileResourcesPath)
        {
            try
            {
                // A missing resource gives null, so resource.text throws inside the try and the
                // failure is logged with the path.
                var resource = Resources.Load<TextAsset>(fileResourcesPath);
                using (var reader = new StringReader(resource.text))
                {
                    return yamlDeserializer_s.Deserialize<T>(reader);
                }
            }
            catch (Exception)
            {
                Debug.LogError("Could not load " + fileResourcesPath);
                throw;
            }
        }
        
        public static T LoadYamlResource<T>(TextAsset yamlTextAsset)
        {
            try
            {
                using (var reader = new StringReader(yamlTextAsset.text))
                {
                    return yamlDeserializer_s.Deserialize<T>(reader);
                }
            }
            catch (Exception)
            {
                Debug.LogError("Could not load " + yamlTextAsset.name);
                throw;
            }
        }

        public static void SaveYaml<T>(T thingToSave, string outputPath)
        {
            try
            {
                var builder = new StringBuilder();
                using (var writer = new StringWriter(builder))
                {
                    yamlSerializer_s.Serialize(writer, thingToSave);
                    // The file is written only after serialization finishes, so a failing
                    // serialize leaves any existing file untouched; WriteAllText replaces existing
                    // content.
                    File.WriteAllText(outputPath, builder.ToString());
                }
            }
            catch
            {
                // This message names no path or type; the rethrown exception carries the detail.
                Debug.LogError("Could not save something to YAML.");
                throw;
            }
        }
    }
}
