using System.Linq;
using EasyRoads3Dv3;
using EasyRoads3Dv3Editor;
using Example;
using UnityEditor;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class InspectorTests
    {
        readonly ITestOutputHelper output;
        public InspectorTests(ITestOutputHelper output) { this.output = output; }

        [Fact]
        public void Dbg()
        {
            Host host = NetworkTests.NewHost();
            string[] lines = System.IO.File.ReadAllLines("/work/main/example/scripts/j12-road-inspectors.txt");
            host.Run(lines.Take(22));
            ERModularBase b = Object.FindObjectOfType<ERModularBase>();
            output.WriteLine("src " + b.sideObjects.Last().sourceObject + " fields " + string.Join(",", ScriptedInput.Fields.Keys));
            host.Run(lines.Skip(22).Take(1));
            output.WriteLine("src " + b.sideObjects.Last().sourceObject + " fields " + string.Join(",", ScriptedInput.Fields.Keys) + " combine " + b.sideObjects.Last().combine);
        }
    }
}
