/*
 * Base for both parts' tests: the constructor points Host output into a StringWriter and starts
 * the host on Program.Scenes, and the helpers find objects by name and type input lines. Parallel
 * runs are off because every test shares the static Host.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Her testi bölümün kendi başlangıç sahneleriyle başlatır; satırlar Host'a yazılan girdidir.
public abstract class Jobs
{
    protected readonly StringWriter output = new StringWriter();

    protected Jobs()
    {
        Host.Out = output;
        Host.Begin(Program.Scenes);
    }

    protected static GameObject Get(string name) => Host.Find(name);
    protected static T Of<T>(string name) => Host.Find(name).GetComponent<T>();
    protected static void Play(params string[] lines) { foreach (string line in lines) Host.Line(line); }
    protected int Count(string line) => output.ToString().Split('\n').Count(l => l == line);
}
