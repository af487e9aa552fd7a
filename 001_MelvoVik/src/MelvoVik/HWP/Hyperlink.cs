/*
 * Turns a hyperlink field's semicolon-separated command into a Korean Address description. The
 * first token is the target, the second selects the navigation kind and the third the target type
 * within a document. Kinds 1 to 3 use the target unchanged, and any other kind leaves Address
 * unset.
 */
using System;


namespace MelvoVik.HWP
{
	public class Hyperlink : Field
	{
		public const string ID = "%hlk";

		public string Address { get; private set; }

		internal Hyperlink(string _command)
			: base("%hlk")
		{
			ProcessCommand(_command);
		}

		public Hyperlink(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			ProcessCommand(Command);
		}

		private void ProcessCommand(string _command)
		{
			// An empty or null command gets the no-link label and skips parsing.
			if (string.IsNullOrEmpty(_command))
			{
				Address = "연결 안 함";
				return;
			}

			string[] tokens = _command.Split(';');
			string filepath = tokens[0];
			int flag = Convert.ToInt32(tokens[1]);
			int type = Convert.ToInt32(tokens[2]);
			int navigationType = flag;
			switch (navigationType)
			{
				case 0:
					if (string.IsNullOrEmpty(filepath))
					{
						Address = "문서의 처음";
					}
					else
					{
						// A '?' separates a document path from an in-document target. For example,
						// "a.hwp?mark" with type 0 gives "'a.hwp' 책갈피: mark", and a path without
						// '?' means the start of that document.
						string[] t = filepath.Split('?');
						if (t.Length == 1)
						{
							Address = "'" + filepath + "' 문서의 처음";
						}
						else
						{
							if (!string.IsNullOrEmpty(t[0]))
								Address = "'" + t[0] + "' ";

							switch (type)
							{
								case 0:
									Address = Address + "책갈피: " + t[1];
									break;
								case 1:
									// Type 1 appends the fourth command token; types 2 to 4 append
									// only a fixed label.
									Address = Address + "개요" + tokens[3];
									break;
								case 2:
									Address += "표";
									break;
								case 3:
									Address += "그림";
									break;
								case 4:
									Address += "수식";
									break;
							}
						}
					}

					return;
				case 1:
				case 2:
				case 3:
					Address = filepath;
					return;
			}
		}

		public override string ToString()
		{
			return "[하이퍼링크]";
		}
	}
}
