// Part of the stand-ins for Internet Explorer's HTML controls (outside code): a node of a loaded page (HtmlAgilityPack)
// as the browser hands it out, a COM object that answers for the interfaces of its kind of node (like QueryInterface)
// and is called by member name (like IDispatch). So the components' own declarations of the mshtml interfaces
// (src/mshtml) work on it. click() raises the onclick handlers; no script runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using HtmlAgilityPack;

namespace Stubs.Html
{
	public class DomObject : RealProxy, IRemotingTypeInfo
	{
		private readonly object _target; // HtmlDocument, HtmlNode or a list of DomObject proxies
		private readonly string _url;
		private readonly string[] _interfaces;
		private static readonly ConditionalWeakTable<HtmlNode, object> Nodes = new ConditionalWeakTable<HtmlNode, object>();
		private Delegate _onclick;
		private object _onclickScript;

		private DomObject(object target, string url, params string[] interfaces)
			: base(typeof(MarshalByRefObject))
		{
			_target = target;
			_url = url;
			_interfaces = interfaces;
		}

		public static object ForDocument(HtmlDocument document, string url) => new DomObject(document, url, "HTMLDocument").GetTransparentProxy();

		/// <summary>One object a node, as in the browser: handlers hooked to it stay.</summary>
		private static object ForNode(HtmlNode node) => node == null ? null : Nodes.GetValue(node, n => n.NodeType == HtmlNodeType.Comment
			? new DomObject(n, null, "HTMLCommentElement").GetTransparentProxy()
			: new DomObject(n, null, "IHTMLElement", "HTMLAnchorEvents_Event").GetTransparentProxy());

		private static object ForList(IEnumerable<HtmlNode> nodes) =>
			new DomObject(nodes.Select(ForNode).ToList(), null, "IHTMLElementCollection", "IHTMLFramesCollection2", "IEnumerable").GetTransparentProxy();

		public string TypeName { get; set; }

		public bool CanCastTo(Type fromType, object o) => _interfaces.Contains(fromType.Name);

		public override IMessage Invoke(IMessage msg)
		{
			var call = (IMethodCallMessage)msg;
			object[] args = call.Args;
			try
			{
				object result = Call(call.MethodName, args);
				return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
			}
			catch (Exception ex)
			{
				return new ReturnMessage(ex, call);
			}
		}

		private object Call(string name, object[] args)
		{
			var document = _target as HtmlDocument;
			var node = _target as HtmlNode;
			var list = _target as List<object>;
			switch (name)
			{
				case "get_url": return _url;
				case "get_documentElement": return ForNode(document.DocumentNode.SelectSingleNode("/html"));
				case "get_frames": return ForList(Enumerable.Empty<HtmlNode>());
				case "getElementById": return ForNode(document.GetElementbyId((string)args[0]));
				case "getElementsByTagName": return ForList(document.DocumentNode.Descendants(((string)args[0]).ToLowerInvariant()));
				case "getAttribute": return node.Attributes[(string)args[0]]?.Value;
				case "setAttribute": node.SetAttributeValue((string)args[0], args[1]?.ToString()); return null;
				case "removeAttribute":
					bool had = node.Attributes.Contains((string)args[0]);
					node.Attributes.Remove((string)args[0]);
					return had;
				case "get_className": return node.GetAttributeValue("class", string.Empty);
				case "set_className": node.SetAttributeValue("class", (string)args[0]); return null;
				case "get_innerHTML": return node.InnerHtml;
				case "set_innerHTML": node.InnerHtml = (string)args[0]; return null;
				case "get_outerHTML": return node.OuterHtml;
				case "set_outerHTML": node.ParentNode.ReplaceChild(HtmlNode.CreateNode((string)args[0]), node); return null;
				// Internet Explorer lists comments among the children.
				case "get_children": return ForList(node.ChildNodes.Where(n => n.NodeType == HtmlNodeType.Element || n.NodeType == HtmlNodeType.Comment));
				case "get_onclick": return _onclickScript;
				case "set_onclick": _onclickScript = args[0]; return null;
				case "add_onclick": _onclick = Delegate.Combine(_onclick, (Delegate)args[0]); return null;
				case "remove_onclick": _onclick = Delegate.Remove(_onclick, (Delegate)args[0]); return null;
				case "click":
					// The handlers run in turn; as in the browser, one that returns false cancels the click.
					foreach (Delegate handler in _onclick?.GetInvocationList() ?? new Delegate[0])
					{
						if (handler.DynamicInvoke() is bool go && !go)
							break;
					}
					return null;
				case "get_data":
					string text = ((HtmlCommentNode)node).Comment;
					return text.StartsWith("<!--") && text.EndsWith("-->") ? text.Substring(4, text.Length - 7) : text;
				case "set_data": ((HtmlCommentNode)node).Comment = "<!--" + args[0] + "-->"; return null;
				case "get_length": return list.Count;
				case "item": return args[0] is int index && index >= 0 && index < list.Count ? list[index] : null;
				case "GetEnumerator": return ((IEnumerable)list).GetEnumerator();
				default: throw new NotSupportedException("mshtml stand-in: " + name);
			}
		}
	}
}
