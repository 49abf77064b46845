using System;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Each test starts from an empty world with the clock at zero, no stored preferences and the shipped data.</summary>
    public abstract class EngineTest : IDisposable
    {
        static readonly string shippedData = EngineHost.DataFolder;
        string dataCopy;

        protected EngineTest()
        {
            EngineHost.Reset();
            PlayerPrefs.DeleteAll();
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            EngineHost.DataFolder = shippedData;
            if (dataCopy != null) Directory.Delete(dataCopy, true);
        }

        /// <summary>Runs frames of the given length until the given time has passed.</summary>
        protected static void Run(float seconds, float frame = 0.02f) { EngineHost.RunFor(seconds, frame); }

        /// <summary>Points the engine at a copy of the shipped data and writes the given file into it.</summary>
        protected void WriteData(string path, string text)
        {
            if (dataCopy == null)
            {
                dataCopy = Path.Combine(Path.GetTempPath(), "data-" + Guid.NewGuid());
                foreach (string file in Directory.GetFiles(shippedData, "*", SearchOption.AllDirectories))
                {
                    string to = Path.Combine(dataCopy, file.Substring(shippedData.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Copy(file, to);
                }
                EngineHost.DataFolder = dataCopy;
            }
            File.WriteAllText(Path.Combine(dataCopy, path), text);
        }
    }

    /// <summary>A test at the offline table as the example hosts it: BYMaster with the server stand-in.</summary>
    public abstract class TableTest : EngineTest
    {
        protected BYMaster master;
        protected BYServer server;

        protected void EnterTable()
        {
            UnityEngine.Random.InitState(7);
            Global.platform = Global.PlatformType.PlatformOffline;
            Scenes.Register();
            Scenes.PrepareTables();
            SceneManager.LoadScene("FKBY_Game_GameMaster");
            Run(0.1f, 1f / 30f);
            master = UnityEngine.Object.FindObjectOfType<BYMaster>();
            server = master.GetComponent<BYServer>();
        }

        /// <summary>Runs frames until the condition holds (at most a minute of play).</summary>
        protected static void Until(Func<bool> done)
        {
            for (int i = 0; i < 1800 && !done(); i++) EngineHost.RunFrame(1f / 30f);
            Assert.True(done());
        }
    }
}
