// A stand-in for the XNA Framework 3.1: it knows only the techniques, passes and parameters that
// its .fx source declares, and runs no shader.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Xna.Framework.Graphics
{
    public class Effect
    {
        internal Effect(string source)
        {
            // Parameters are the declarations at the start of a line, outside any function body.
            foreach (Match parameter in Regex.Matches(source, @"^(?:float|texture)\w*\s+(\w+)\s*[;=:]",
                                                      RegexOptions.Multiline))
            {
                Parameters.Add(parameter.Groups[1].Value, new EffectParameter());
            }
            foreach (string technique in Regex.Split(source, @"^(?=technique\s)", RegexOptions.Multiline).Skip(1))
            {
                Techniques.Add(Regex.Match(technique, @"technique\s+(\w+)").Groups[1].Value,
                               new EffectTechnique(technique));
            }
            CurrentTechnique = Techniques.Values.FirstOrDefault();
        }

        public Dictionary<string, EffectTechnique> Techniques { get; } = new Dictionary<string, EffectTechnique>();
        public Dictionary<string, EffectParameter> Parameters { get; } = new Dictionary<string, EffectParameter>();
        public EffectTechnique CurrentTechnique { get; set; }

        public void Begin() { }
        public void End() { }
    }

    public class EffectTechnique
    {
        internal EffectTechnique(string source)
        {
            Passes = Regex.Matches(source, @"\bpass\s+\w+").Select(m => new EffectPass()).ToList();
        }

        public IList<EffectPass> Passes { get; }
    }

    public class EffectPass
    {
        public void Begin() { }
        public void End() { }
    }

    public class EffectParameter
    {
        object value;

        public void SetValue(float value)
        {
            this.value = value;
        }

        public void SetValue(Texture2D value)
        {
            this.value = value;
        }

        /// <summary>
        /// Only a float stored by SetValue comes back here: a parameter never set, or set to a
        /// texture, throws, whereas XNA reads the value the effect holds.
        /// </summary>
        public float GetValueSingle()
        {
            return (float)value;
        }
    }
}
