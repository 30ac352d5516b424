/*
 * Loads scenario XML text assets from the "ScenarioText" asset bundle when constructed, parses
 * each into a ScenarioInfo, and answers lookups by scenario id. The constructor reads all four
 * assets at once, so the AssetBundleManager instance must be able to serve that bundle before a
 * ScenarioDB is created.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

namespace BlackSurvival.Model
{
    public class ScenarioDB
    {
        /// <summary>
        /// Filled only by the constructor; GetScenario searches it linearly and returns the first
        /// match.
        /// </summary>
        List<ScenarioInfo> scenarioList;
        public ScenarioDB()
		{
            this.scenarioList = new List<ScenarioInfo>();

            // AssetBundle "ScenarioText" 에 들어있는 파일이름임.
            this.scenarioList.Add(this.Load("Intro"));
            this.scenarioList.Add(this.Load("Intro_Skip"));
            this.scenarioList.Add(this.Load("Tutorial_1"));
            this.scenarioList.Add(this.Load("Education"));
        }
        ScenarioInfo Load(string filename)
        {
            return this.Parse(
                SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadFrom<TextAsset>(
                    "ScenarioText",
                    filename
                )
            );
        }
        /// <summary>
        /// Reads only the first scene and summary elements; if an element or attribute is absent,
        /// Item(0) or the attribute lookup yields null and the parse throws.
        /// </summary>
        ScenarioInfo Parse(string text)
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, external DTDs or entities referenced by the text are not fetched.
            document.XmlResolver = null;
            document.LoadXml(text);

            String id = document.GetElementsByTagName("scene").Item(0).Attributes["id"].Value;
            String name = document.GetElementsByTagName("scene").Item(0).Attributes["name"].Value;
            String goal = document.GetElementsByTagName("summary").Item(0).Attributes["goal"].Value;
            String desc = document.GetElementsByTagName("summary").Item(0).Attributes["desc"].Value;
            // OuterXml keeps the contents element's own tag, not just its children.
            String contents = document.GetElementsByTagName("contents").Item(0).OuterXml;

            return new ScenarioInfo(id, name, goal, desc, contents);
        }
        ScenarioInfo Parse(TextAsset textAsset)
        {
            return this.Parse(textAsset.text);
        }

        public ScenarioInfo GetScenario(int id)
        {
            // Zero-pads to at least five digits, so 7 becomes "00007"; 123456 stays "123456"
            // because the format only pads.
            return this.GetScenario(string.Format("{0:00000}", id));
        }
        public ScenarioInfo GetScenario(String id)
        {
            // Returns null when no loaded scenario has this id.
            return this.scenarioList.Find((ScenarioInfo x) => { return x.id == id; });
        }
    }
}
