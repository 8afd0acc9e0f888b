// Stand-in for the ink C# runtime: each call is handed on to inkjs, the ink runtime's JavaScript
// port (ink.js beside the program), running in Jint.
using Jint;
using Jint.Native;

namespace Ink.Runtime
{
	public class Story
	{
		static readonly Engine engine = new Engine().Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ink.js")));

		readonly JsValue story;

		public Story(string json)
		{
			story = engine.Construct(engine.Evaluate("inkjs.Story"), json);
			variablesState = new VariablesState(story);
		}

		public VariablesState variablesState { get; }

		public bool canContinue => story.Get("canContinue").AsBoolean();

		public List<Choice> currentChoices => story.Get("currentChoices").AsArray().Select(choice => new Choice { text = choice.Get("text").AsString() }).ToList();

		public string Continue() => Call(story, "Continue").AsString();

		public void ChooseChoiceIndex(int index) => Call(story, "ChooseChoiceIndex", index);

		public void ResetState() => Call(story, "ResetState");

		internal static JsValue Call(JsValue target, string method, params object[] arguments) => engine.Invoke(target.Get(method), target, arguments);
	}

	public class Choice
	{
		public string text;
	}

	public class VariablesState
	{
		readonly JsValue story;

		internal VariablesState(JsValue story)
		{
			this.story = story;
		}

		// ink keeps whole numbers as ints (valueType 0), so an int variable comes back as an int.
		public object this[string variableName]
		{
			get
			{
				JsValue value = Story.Call(story.Get("variablesState"), "GetVariableWithName", variableName);
				return value.Get("valueType").AsNumber() == 0 ? (int)value.Get("value").AsNumber() : value.Get("value").ToObject();
			}
		}
	}
}
