// Stand-in for the Ink runtime (Ink.Runtime.Story). It reads a small subset of ink's own script
// rather than compiled JSON: knots "=== name ===", text lines, "#" tags (on the line, or on lines
// just before it), "~ Name()" calls to bound external functions, "EXTERNAL" lines (ignored), "//"
// comments, and "-> END" / "-> DONE". Calling a function that is not bound throws, as ink does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ink.Runtime
{
    public class StoryException : Exception
    {
        public StoryException(string message) : base(message) { }
    }

    public class Story
    {
        private readonly Dictionary<string, List<string>> knots = new Dictionary<string, List<string>>();
        private readonly Dictionary<string, Action> externals = new Dictionary<string, Action>();
        private List<string> lines = new List<string>();
        private int next;

        public List<string> currentTags { get; private set; } = new List<string>();

        public Story(string source)
        {
            List<string> knot = lines;
            foreach (string raw in source.Split('\n'))
            {
                string line = raw.Trim();
                if (line.StartsWith("=="))
                {
                    knot = new List<string>();
                    knots[line.Trim('=', ' ')] = knot;
                }
                else if (line.Length > 0 && !line.StartsWith("//") && !line.StartsWith("EXTERNAL"))
                {
                    knot.Add(line);
                }
            }
        }

        public bool canContinue => next < lines.Count && !IsEnd(lines[next]);

        public void ChoosePathString(string path)
        {
            if (!knots.TryGetValue(path, out List<string> knot)) throw new StoryException($"Knot '{path}' not found.");
            lines = knot;
            next = 0;
        }

        /// <summary>Runs on to the next line of text and returns it; functions on the way are called.</summary>
        public string Continue()
        {
            if (!canContinue) throw new StoryException("Can't continue: the story has ended.");
            var tags = new List<string>();
            while (canContinue)
            {
                string line = lines[next++];
                if (line.StartsWith("~"))
                {
                    string name = line.TrimStart('~', ' ').Split('(')[0].Trim();
                    if (!externals.TryGetValue(name, out Action function)) throw new StoryException($"Missing function binding for external '{name}'.");
                    function();
                    continue;
                }

                string[] parts = line.Split('#');
                tags.AddRange(parts.Skip(1).Select(t => t.Trim()).Where(t => t.Length > 0));
                if (parts[0].Trim().Length == 0) continue;
                currentTags = tags;
                return parts[0].Trim() + "\n";
            }

            currentTags = tags;
            return "";
        }

        public void BindExternalFunction(string funcName, Action func)
        {
            if (externals.ContainsKey(funcName)) throw new StoryException($"Function '{funcName}' has already been bound.");
            externals[funcName] = func;
        }

        public void UnbindExternalFunction(string funcName) => externals.Remove(funcName);

        private static bool IsEnd(string line) => line == "-> END" || line == "-> DONE" || line == "->END" || line == "->DONE";
    }
}
