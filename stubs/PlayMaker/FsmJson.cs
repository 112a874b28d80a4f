// Stand-in for PlayMaker's saved FSM data: reads an FsmTemplate's "fsm" from its plain data file
// Assets/Resources/<path>.asset (Resources.Load sets the member; this converter builds the Fsm), and the variable
// values inside action fields. Holds only what the shipped templates need. Form:
//   { "fsm": { "globalTransitions": { "EVENT": "State" },                // the machine starts in the first state
//              "states": [ { "name": "State 1" },
//                          { "name": "开始", "actions": [ { "type": "Event_AddProp", "fields": { "propId": "5102" } } ],
//                            "transitions": { "1": "Take", "FINISHED": "End" } } ] } }
// Action fields convert as a view's fields; an FsmInt/FsmFloat/FsmString field is its plain value, an FsmEvent its name.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    internal sealed class FsmJson : JsonConverter
    {
        public override bool CanConvert(Type objectType) => true;
        public override bool CanWrite => false;
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken j = JToken.Load(reader);
            if (j.Type == JTokenType.Null) return null;
            if (objectType == typeof(FsmEvent)) return FsmEvent.GetFsmEvent((string)j);
            if (objectType == typeof(Fsm)) return ReadFsm((JObject)j);
            if (objectType == typeof(FsmInt)) return new FsmInt { Value = (int)j };
            if (objectType == typeof(FsmFloat)) return new FsmFloat { Value = (float)j };
            return new FsmString { Value = (string)j };
        }

        static Fsm ReadFsm(JObject j)
        {
            var states = new List<FsmState>();
            foreach (JObject s in j["states"] ?? new JArray())
            {
                var actions = new List<FsmStateAction>();
                foreach (JObject a in s["actions"] ?? new JArray())
                {
                    Type t = Resources.FindType((string)a["type"]);
                    if (t == null) { Debug.LogError("Fsm data: unknown action type " + a["type"]); continue; }
                    var action = (FsmStateAction)Activator.CreateInstance(t);
                    if (a["fields"] is JObject f)
                        foreach (var p in f.Properties()) Resources.SetMember(action, p.Name, p.Value, null);
                    actions.Add(action);
                }
                states.Add(new FsmState((string)s["name"]) { Actions = actions.ToArray(), Transitions = Transitions(s["transitions"]) });
            }
            return new Fsm
            {
                States = states.ToArray(),
                GlobalTransitions = Transitions(j["globalTransitions"])
            };
        }

        static FsmTransition[] Transitions(JToken j)
        {
            var list = new List<FsmTransition>();
            if (j is JObject o)
                foreach (var p in o.Properties()) list.Add(new FsmTransition(p.Name, (string)p.Value));
            return list.ToArray();
        }
    }
}
