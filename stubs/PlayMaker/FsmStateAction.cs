// Stand-in for PlayMaker's action base (FsmStateAction), its variables (FsmInt/FsmFloat/FsmString, FsmVariables,
// FsmOwnerDefault) and the action attributes src uses. Holds only what src calls; the Fsm (Fsm.cs) drives the
// virtuals. Reset is the editor's default-values hook and is not called at run time. There is deliberately no
// TooltipAttribute here: src's [Tooltip] in files that also import UnityEngine must stay unambiguous.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        public bool Enabled { get; set; } = true;
        public bool Finished { get; internal set; }
        public Fsm Fsm { get; internal set; }
        public FsmState State { get; internal set; }
        public GameObject Owner => Fsm?.GameObject;

        public void Finish() => Finished = true;

        public Coroutine StartCoroutine(IEnumerator routine) => Fsm.Owner.StartCoroutine(routine);

        public virtual void Awake() { }
        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnExit() { }
        public virtual void DoTriggerEnter(Collider other) { }
        public virtual void DoTriggerStay(Collider other) { }
        public virtual void DoTriggerExit(Collider other) { }
        public virtual void DoCollisionEnter(Collision collisionInfo) { }
        public virtual void DoCollisionStay(Collision collisionInfo) { }
        public virtual void DoCollisionExit(Collision collisionInfo) { }

        // A copy for another Fsm: its variable fields are bound to that Fsm's variables or copied.
        internal FsmStateAction CloneFor(Fsm fsm)
        {
            var c = (FsmStateAction)MemberwiseClone();
            c.Fsm = null;
            c.State = null;
            c.Finished = false;
            c.BindVariables(fsm.Variables, true);
            return c;
        }

        // Variable fields naming one of the Fsm's variables are set to that variable (PlayMaker's by-name
        // reference); the other ones are kept, or copied when the action is a copy.
        internal void BindVariables(FsmVariables variables, bool copyOthers)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = GetType(); t != typeof(FsmStateAction); t = t.BaseType)
                foreach (var f in t.GetFields(flags))
                {
                    object v = f.GetValue(this);
                    if (v is NamedVariable nv) f.SetValue(this, variables.Bind(nv, copyOthers));
                    else if (v is NamedVariable[] arr)
                    {
                        var bound = (NamedVariable[])arr.Clone();
                        for (int i = 0; i < bound.Length; i++) bound[i] = variables.Bind(bound[i], copyOthers);
                        f.SetValue(this, bound);
                    }
                }
        }
    }

    public abstract class NamedVariable
    {
        protected NamedVariable() { }
        protected NamedVariable(string name) { Name = name; }
        public string Name { get; set; } = "";
        internal NamedVariable Clone() => (NamedVariable)MemberwiseClone();
    }

    [JsonConverter(typeof(FsmJson))]
    public class FsmInt : NamedVariable
    {
        public FsmInt() { }
        public FsmInt(string name) : base(name) { }
        public int Value { get; set; }
    }

    [JsonConverter(typeof(FsmJson))]
    public class FsmFloat : NamedVariable
    {
        public FsmFloat() { }
        public FsmFloat(string name) : base(name) { }
        public float Value { get; set; }
    }

    [JsonConverter(typeof(FsmJson))]
    public class FsmString : NamedVariable
    {
        public FsmString() { }
        public FsmString(string name) : base(name) { }
        public string Value { get; set; } = "";
    }

    // The Fsm's named variables (Fsm.GetFsmInt looks them up).
    public class FsmVariables
    {
        FsmInt[] ints = new FsmInt[0];
        FsmFloat[] floats = new FsmFloat[0];
        FsmString[] strings = new FsmString[0];

        public FsmVariables() { }

        internal FsmVariables(FsmVariables source)
        {
            IntVariables = Array.ConvertAll(source.ints, v => (FsmInt)v?.Clone());
            FloatVariables = Array.ConvertAll(source.floats, v => (FsmFloat)v?.Clone());
            StringVariables = Array.ConvertAll(source.strings, v => (FsmString)v?.Clone());
        }

        public FsmInt[] IntVariables { get => ints; set => ints = value ?? new FsmInt[0]; }
        public FsmFloat[] FloatVariables { get => floats; set => floats = value ?? new FsmFloat[0]; }
        public FsmString[] StringVariables { get => strings; set => strings = value ?? new FsmString[0]; }

        // The variable of the same kind and name, else v itself or a copy of it.
        internal NamedVariable Bind(NamedVariable v, bool copy)
        {
            if (v == null) return null;
            if (!string.IsNullOrEmpty(v.Name))
                foreach (var list in new IEnumerable<NamedVariable>[] { ints, floats, strings })
                    foreach (var own in list)
                        if (own != null && own.GetType() == v.GetType() && own.Name == v.Name) return own;
            return copy ? v.Clone() : v;
        }
    }

    // The GameObject an action works on; this stand-in always means the owner (PlayMaker's default).
    public class FsmOwnerDefault
    {
    }

    public enum ActionCategory
    {
        Animator,
        StateMachine
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(ActionCategory category) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CompoundArrayAttribute : Attribute
    {
        public CompoundArrayAttribute(string name, string firstArrayName, string secondArrayName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HasFloatSliderAttribute : Attribute
    {
        public HasFloatSliderAttribute(float minValue, float maxValue) { }
    }
}

namespace HutongGames.PlayMaker.Actions
{
    // src imports this namespace but uses no type of it.
    internal static class NamespaceAnchor
    {
    }
}
