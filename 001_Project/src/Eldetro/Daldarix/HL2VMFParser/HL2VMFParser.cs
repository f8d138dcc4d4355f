/*
 * Parses text into a concrete syntax tree of nested brace blocks by recursive descent. Parse
 * resets the cursor and calls matchStart. Each match method peeks one token ahead with peekToken
 * to pick a branch, then consumes tokens with fetchToken, which drains the peek queue before it
 * scans new text. Scanning first collects whitespace as filler, then tries braces, names and
 * quoted strings while it tracks line and column for error messages. A mismatch anywhere throws
 * ParserException.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.Daldarix.HL2VMFParser {
	/// <summary>
	/// Used for every scanning and grammar failure in Parser, and each message starts with "Line N,
	/// char M:", taken from the offending token or from the cursor.
	/// </summary>
	public class ParserException : Exception {
		public ParserException(string message)
				: base(message) { }
	}

	public abstract class Node {

		public readonly NodeType Type;

		/// <summary>
		/// Drops everything up to and including the first underscore, so Tok_LBrace gives "LBrace"
		/// and Rule_World gives "World". A name without an underscore makes IndexOf return -1 and
		/// comes back whole.
		/// </summary>
		public static string TypeName(NodeType type) {
			string str = type.ToString();
			return str.Substring(str.IndexOf('_') + 1);
		}

		public Node(NodeType type) {
			this.Type = type;
		}

	}

	public class RuleInstance : Node {

		/// <summary>
		/// Children keep the order in which they were consumed: the leading keyword or name token,
		/// the left brace, the inner items, then the right brace. Whitespace never appears here; it
		/// hangs on the following token.
		/// </summary>
		public readonly Node[] Children;

		public RuleInstance(NodeType type, Node[] children)
				: base(type) {
			this.Children = children;
		}

	}

	public class Parser {

		/// <summary>
		/// index is the offset of the next unread character, and length bounds every character
		/// lookup.
		/// </summary>
		private string source;
		private int index;
		private int length;
		/// <summary>
		/// Position is 1-based. A newline advances the line and resets the column to 1, and a
		/// carriage return changes neither, so CRLF counts as one line break.
		/// </summary>
		private int currLine;
		private int currChar;

		/// <summary>
		/// Tokens that peekToken has scanned but nobody has consumed yet. fetchToken hands out the
		/// front one first, so a peek followed by a fetch yields the same token.
		/// </summary>
		private readonly List<Token> peekedTokens = new List<Token>();
		private readonly Stack<bool> laSuccess = new Stack<bool>();
		private readonly Stack<int> laOffsets = new Stack<int>();
		private readonly Stack<bool> onceOrMoreB = new Stack<bool>();
		/// <summary>
		/// Set to 0 by Parse and changed by no method of Parser, so each peek inspects the next
		/// unconsumed token.
		/// </summary>
		private int laOffset;
		private bool eofReached;

		/// <summary>
		/// Scratch storage. tokens gathers the whitespace run, and the three stacks save the cursor
		/// so a half-matched string literal can be rolled back.
		/// </summary>
		private readonly List<Token> tokens = new List<Token>();
		private readonly Stack<int> indices = new Stack<int>();
		private readonly Stack<int> currLines = new Stack<int>();
		private readonly Stack<int> currChars = new Stack<int>();

		public Parser() { }

		public RuleInstance Parse(string source) {
			this.source = source;
			this.index = 0;
			this.length = source.Length;
			this.eofReached = false;

			this.laOffset = 0;
			this.currLine = 1;
			this.currChar = 1;

			try {
				return this.matchStart();
			} finally {
				this.source = null;
				this.peekedTokens.Clear();
				this.laSuccess.Clear();
				this.laOffsets.Clear();
				this.onceOrMoreB.Clear();
			}
		}

		private Token fetchToken() {
			return this.fetchToken(true);
		}

		/// <summary>
		/// Scans tokens into the queue until it holds offset+1 entries, then returns the one at
		/// offset without consuming it. For example, peekToken(0) on an empty queue scans one
		/// token, and repeated calls return that same token.
		/// </summary>
		private Token peekToken(int offset) {
			while (this.peekedTokens.Count <= offset) {
				Token peekedToken = this.fetchToken(false);
				this.peekedTokens.Add(peekedToken);
				// After EOF is queued, no further scan is made, because a second EOF scan would
				// throw. The offset is clamped so that the EOF token itself is returned.
				if (peekedToken.Type == NodeType.Tok_EOF) {
					offset = this.peekedTokens.Count - 1;
					break;
				}
			}
			return this.peekedTokens[offset];
		}

		/// <summary>
		/// Consumes the tab, space, CR and LF run at the cursor and returns it as at most one
		/// Tok_Whitespace token, or as an empty array when the cursor is not on whitespace. The
		/// inner loop eats the whole run, so the next outer pass fails at once.
		/// </summary>
		private Token[] matchFillerTokens() {
			this.tokens.Clear();
			this.indices.Clear();
			this.currLines.Clear();
			this.currChars.Clear();

			while (true) {

				// Token_Whitespace
				int index = this.index;
				int lineNr = this.currLine;
				int charNr = this.currChar;
				bool success = true;
				this.onceOrMoreB.Push(false);
				while (true) {
					if ((this.index != this.length) && (((((source[this.index] == '\t') || (source[this.index] == ' ')) || (source[this.index] == '\r')) || (source[this.index] == '\n')))) {
						char c = source[this.index];
						this.index++;
						if (c == '\r') { } else if (c == '\n') {
							this.currLine++;
							this.currChar = 1;
						} else {
							this.currChar++;
						}
					} else {
						success = false;
					}
					if (!success) { break; }
					this.onceOrMoreB.Pop();
					this.onceOrMoreB.Push(true);
				}
				success = this.onceOrMoreB.Pop();
				if (success == false) { break; }
				this.tokens.Add(new Token(
						null,
						NodeType.Tok_Whitespace,
						source.Substring(index, this.index - index),
						lineNr,
						charNr));

			}
			// ToArray copies the list, so reusing tokens on the next call leaves this result
			// unchanged.
			return this.tokens.ToArray();
		}

		/// <summary>
		/// With usePeeked set, this returns the oldest queued token. Otherwise, or when the queue
		/// is empty, it scans a new token at the cursor. peekToken passes false so it reads fresh
		/// text instead of its own queue.
		/// </summary>
		private Token fetchToken(bool usePeeked) {
			// Return the token from the front of the queue, if the queue is not empty.
			if ((usePeeked == true) && (this.peekedTokens.Count != 0)) {
				Token peekedToken = this.peekedTokens[0];
				this.peekedTokens.RemoveAt(0);
				return peekedToken;
			}

			// Whitespace is consumed first and attached to whatever token follows, so the
			// end-of-text test below sees the cursor after any trailing whitespace.
			Token[] precedingFillerTokens = this.matchFillerTokens();

			// EOF?
			if (this.index == this.length) {
				// EOF is produced once per Parse. Its image is empty, and it carries the trailing
				// whitespace.
				if (this.eofReached) { throw new ParserException("Line " + this.currLine + ", char " + this.currChar + ": EOF already reached."); }
				this.eofReached = true;
				return new Token(precedingFillerTokens, NodeType.Tok_EOF, "", this.currLine, this.currChar);
			}

			// Try-match all tokens.
			this.indices.Clear();
			this.currLines.Clear();
			this.currChars.Clear();

			// Candidates are tried in a fixed order: left brace, right brace, name, string
			// literal. The first match returns a token stamped with its start position.
			char a;
			bool success;
			int startIdx;
			int startLine;
			int startChar;

			// Tok_LBrace
			startIdx = this.index;
			startLine = this.currLine;
			startChar = this.currChar;
			success = true;
			if ((this.index != this.length) && (source[this.index] == '{')) {
				this.index++;
				this.currChar++;
			} else { success = false; }
			if (success) { return new Token(precedingFillerTokens, NodeType.Tok_LBrace, source.Substring(startIdx, this.index - startIdx), startLine, startChar); }

			// Tok_RBrace
			startIdx = this.index;
			startLine = this.currLine;
			startChar = this.currChar;
			success = true;
			if ((this.index != this.length) && (source[this.index] == '}')) {
				this.index++;
				this.currChar++;
			} else { success = false; }
			if (success) { return new Token(precedingFillerTokens, NodeType.Tok_RBrace, source.Substring(startIdx, this.index - startIdx), startLine, startChar); }

			// Tok_Name
			startIdx = this.index;
			startLine = this.currLine;
			startChar = this.currChar;
			success = true;
			this.onceOrMoreB.Push(false);
			while (true) {
				// A name is one or more lowercase ASCII letters or underscores, so "side {" yields
				// "side" and stops at the space. Any other character outside a string, such as a
				// digit or a capital letter, falls through to the no-match error.
				if ((this.index != this.length) && (((a = source[this.index]) >= 'a') && (a <= 'z'))) {
					this.index++;
					this.currChar++;
				} else {
					success = false;
				}
				if (!success) {
					success = true;
					if ((this.index != this.length) && (source[this.index] == '_')) {
						this.index++;
						this.currChar++;
					} else { success = false; }
				}
				if (!success) { break; }
				this.onceOrMoreB.Pop();
				this.onceOrMoreB.Push(true);
			}
			success = this.onceOrMoreB.Pop();
			if (success) { return new Token(precedingFillerTokens, NodeType.Tok_Name, source.Substring(startIdx, this.index - startIdx), startLine, startChar); }

			// Tok_StringLiteral
			startIdx = this.index;
			startLine = this.currLine;
			startChar = this.currChar;
			// The cursor is saved before the opening quote so that an unterminated literal can be
			// undone.
			this.indices.Push(this.index);
			this.currLines.Push(this.currLine);
			this.currChars.Push(this.currChar);
			success = true;
			if ((this.index != this.length) && (source[this.index] == '"')) {
				this.index++;
				this.currChar++;
			} else { success = false; }
			if (success) {
				while (true) {
					// Everything up to the next double quote belongs to the literal, including
					// line breaks, which are counted as in whitespace. No character escapes a
					// quote, and the image keeps both quotes.
					if ((this.index != this.length) && ((a = source[this.index]) != '"')) {
						this.index++;
						if (a == '\r') { } else if (a == '\n') {
							this.currLine++;
							this.currChar = 1;
						} else {
							this.currChar++;
						}
					} else {
						success = false;
					}
					if (!success) { break; }
				}
				success = true;
				if ((this.index != this.length) && (source[this.index] == '"')) {
					this.index++;
					this.currChar++;
				} else { success = false; }
			}
			if (success) {
				this.indices.Pop(); this.currLines.Pop(); this.currChars.Pop();
			} else {
				this.index = this.indices.Pop(); this.currLine = this.currLines.Pop(); this.currChar = this.currChars.Pop();
			}
			if (success) { return new Token(precedingFillerTokens, NodeType.Tok_StringLiteral, source.Substring(startIdx, this.index - startIdx), startLine, startChar); }

			throw new ParserException("Line " + this.currLine + ", char " + this.currChar + ": No token match.");
		}

		// Rule_Start
		private RuleInstance matchStart() {
			List<Node> children = new List<Node>();
			Token lookaheadToken;

			// The loop repeats while the lookahead can start a top-level block. The repeated peeks
			// below scan nothing new, because the token stays queued until the chosen match method
			// fetches it.
			while (true) {
				lookaheadToken = this.peekToken(this.laOffset);
				if ((lookaheadToken.Type != NodeType.Tok_KeyEntity) && (lookaheadToken.Type != NodeType.Tok_KeyHidden) && (lookaheadToken.Type != NodeType.Tok_KeyWorld) && (lookaheadToken.Type != NodeType.Tok_Name)) { break; }
				{
					if (this.peekToken(this.laOffset).Type == NodeType.Tok_KeyWorld) {
						children.Add(this.matchWorld());
					} else if (this.peekToken(this.laOffset).Type == NodeType.Tok_KeyEntity) {
						children.Add(this.matchEntity());
					} else if (this.peekToken(this.laOffset).Type == NodeType.Tok_KeyHidden) {
						children.Add(this.matchHiddenEntities());
					} else {
						children.Add(this.matchOtherStuff());
					}
				}
			}

			// A token that cannot start a block, such as a stray right brace or string literal,
			// ends the loop and fails here. EOF becomes the last child.
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_EOF) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected EOF token."); }
			children.Add(lookaheadToken);
			return new RuleInstance(NodeType.Rule_Start, children.ToArray());
		}

		// Rule_World
		private RuleInstance matchWorld() {
			List<Node> children = new List<Node>();
			Token lookaheadToken;

			// Layout: the keyword, a left brace, any mix of key-value pairs, solids, hidden solid
			// groups and named blocks, then a right brace that must close whatever token ended the
			// loop.
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_KeyWorld) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected KeyWorld token."); }
			children.Add(lookaheadToken);
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_LBrace) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected LBrace token."); }
			children.Add(lookaheadToken);

			while (true) {
				lookaheadToken = this.peekToken(this.laOffset);
				if ((lookaheadToken.Type != NodeType.Tok_KeyHidden) && (lookaheadToken.Type != NodeType.Tok_KeySolid) && (lookaheadToken.Type != NodeType.Tok_Name) && (lookaheadToken.Type != NodeType.Tok_StringLiteral)) { break; }
				{
					// Hidden Rule_KeyValuePair
					if (this.peekToken(this.laOffset).Type == NodeType.Tok_StringLiteral) {
						children.Add(this.matchKeyValuePair());
					} else if (this.peekToken(this.laOffset).Type == NodeType.Tok_KeySolid) {
						children.Add(this.matchSolid());
					} else if (this.peekToken(this.laOffset).Type == NodeType.Tok_KeyHidden) {
						children.Add(this.matchHiddenSolids());
					} else {
						children.Add(this.matchOtherStuff());
					}
				}
			}

			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_RBrace) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected RBrace token."); }
			children.Add(lookaheadToken);
			return new RuleInstance(NodeType.Rule_World, children.ToArray());
		}

		// Rule_Solid
		private RuleInstance matchSolid() {
			List<Node> children = new List<Node>();
			Token lookaheadToken;

			// Same layout as a world block, but the items are key-value pairs, sides and named
			// blocks only.
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_KeySolid) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected KeySolid token."); }
			children.Add(lookaheadToken);
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_LBrace) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected LBrace token."); }
			children.Add(lookaheadToken);

			while (true) {
				lookaheadToken = this.peekToken(this.laOffset);
				if ((lookaheadToken.Type != NodeType.Tok_KeySide) && (lookaheadToken.Type != NodeType.Tok_Name) && (lookaheadToken.Type != NodeType.Tok_StringLiteral)) { break; }
				{
					// Hidden Rule_KeyValuePair
					if (this.peekToken(this.laOffset).Type == NodeType.Tok_StringLiteral) {
						children.Add(this.matchKeyValuePair());
					} else if (this.peekToken(this.laOffset).Type == NodeType.Tok_KeySide) {
						children.Add(this.matchSide());
					} else {
						children.Add(this.matchOtherStuff());
					}
				}
			}

			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_RBrace) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected RBrace token."); }
			children.Add(lookaheadToken);
			return new RuleInstance(NodeType.Rule_Solid, children.ToArray());
		}

		// Rule_Entity
		private RuleInstance matchEntity() {
			List<Node> children = new List<Node>();
			Token lookaheadToken;

			// Accepts exactly the items that matchWorld accepts. It differs only in its keyword
			// and in producing Rule_Entity.
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_KeyEntity) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected KeyEntity token."); }
			children.Add(lookaheadToken);
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_LBrace) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected LBrace token."); }
			children.Add(lookaheadToken);

			while (true) {
				lookaheadToken = this.peekToken(this.laOffset);
				if ((lookaheadToken.Type != NodeType.Tok_KeyHidden) && (lookaheadToken.Type != NodeType.Tok_KeySolid) && (lookaheadToken.Type != NodeType.Tok_Name) && (lookaheadToken.Type != NodeType.Tok_StringLiteral)) { break; }
				{
					// Hidden Rule_KeyValuePair
					if (this.peekToken(this.laOffset).Type == NodeType.Tok_StringLiteral) {
						children.Add(this.matchKeyValuePair());
					} else if (this.peekToken(this.laOffset).Type == NodeType.Tok_KeySolid) {
						children.Add(this.matchSolid());
					} else if (this.peekToken(this.laOffset).Type == NodeType.Tok_KeyHidden) {
						children.Add(this.matchHiddenSolids());
					} else {
						children.Add(this.matchOtherStuff());
					}
				}
			}

			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_RBrace) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected RBrace token."); }
			children.Add(lookaheadToken);
			return new RuleInstance(NodeType.Rule_Entity, children.ToArray());
		}

		// Rule_HiddenSolids
		private RuleInstance matchHiddenSolids() {
			List<Node> children = new List<Node>();
			Token lookaheadToken;

			// The body holds zero or more solid blocks, and anything else must be the closing
			// brace.
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_KeyHidden) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected KeyHidden token."); }
			children.Add(lookaheadToken);
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_LBrace) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected LBrace token."); }
			children.Add(lookaheadToken);

			while (true) {
				lookaheadToken = this.peekToken(this.laOffset);
				if (lookaheadToken.Type != NodeType.Tok_KeySolid) { break; }
				children.Add(this.matchSolid());
			}

			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_RBrace) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected RBrace token."); }
			children.Add(lookaheadToken);
			return new RuleInstance(NodeType.Rule_HiddenSolids, children.ToArray());
		}

		// Rule_HiddenEntities
		private RuleInstance matchHiddenEntities() {
			List<Node> children = new List<Node>();
			Token lookaheadToken;

			// Like matchHiddenSolids, but entity blocks are the only content allowed.
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_KeyHidden) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected KeyHidden token."); }
			children.Add(lookaheadToken);
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_LBrace) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected LBrace token."); }
			children.Add(lookaheadToken);

			while (true) {
				lookaheadToken = this.peekToken(this.laOffset);
				if (lookaheadToken.Type != NodeType.Tok_KeyEntity) { break; }
				children.Add(this.matchEntity());
			}

			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_RBrace) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected RBrace token."); }
			children.Add(lookaheadToken);
			return new RuleInstance(NodeType.Rule_HiddenEntities, children.ToArray());
		}

		// Rule_Side
		private RuleInstance matchSide() {
			List<Node> children = new List<Node>();
			Token lookaheadToken;

			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_KeySide) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected KeySide token."); }
			children.Add(lookaheadToken);
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_LBrace) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected LBrace token."); }
			children.Add(lookaheadToken);

			while (true) {
				lookaheadToken = this.peekToken(this.laOffset);
				if ((lookaheadToken.Type != NodeType.Tok_Name) && (lookaheadToken.Type != NodeType.Tok_StringLiteral)) { break; }
				{
					// Hidden Rule_KeyValuePair
					if (this.peekToken(this.laOffset).Type == NodeType.Tok_StringLiteral) {
						children.Add(this.matchKeyValuePair());
					} else {
						children.Add(this.matchOtherStuff());
					}
				}
			}

			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_RBrace) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected RBrace token."); }
			children.Add(lookaheadToken);
			return new RuleInstance(NodeType.Rule_Side, children.ToArray());
		}

		// Rule_OtherStuff
		private RuleInstance matchOtherStuff() {
			List<Node> children = new List<Node>();
			Token lookaheadToken;

			// Generic block: a name, a left brace, pairs and nested named blocks, then a right
			// brace. It calls itself for each nested block. For example, a { "k" "v" b { } } gives
			// the children a, {, KeyValuePair, OtherStuff(b), }.
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_Name) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected Name token."); }
			children.Add(lookaheadToken);
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_LBrace) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected LBrace token."); }
			children.Add(lookaheadToken);

			while (true) {
				lookaheadToken = this.peekToken(this.laOffset);
				if ((lookaheadToken.Type != NodeType.Tok_Name) && (lookaheadToken.Type != NodeType.Tok_StringLiteral)) { break; }
				{
					// Hidden Rule_KeyValuePair
					if (this.peekToken(this.laOffset).Type == NodeType.Tok_StringLiteral) {
						children.Add(this.matchKeyValuePair());
					} else {
						children.Add(this.matchOtherStuff());
					}
				}
			}

			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_RBrace) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected RBrace token."); }
			children.Add(lookaheadToken);
			return new RuleInstance(NodeType.Rule_OtherStuff, children.ToArray());
		}

		// Rule_KeyValuePair
		private RuleInstance matchKeyValuePair() {
			List<Node> children = new List<Node>();
			Token lookaheadToken;

			// Two consecutive string literals, such as "origin" "0 0 0", each kept with its
			// quotes.
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_StringLiteral) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected StringLiteral token."); }
			children.Add(lookaheadToken);
			lookaheadToken = this.fetchToken();
			if (lookaheadToken.Type != NodeType.Tok_StringLiteral) { throw new ParserException("Line " + lookaheadToken.LineNr + ", char " + lookaheadToken.CharNr + ": Expected StringLiteral token."); }
			children.Add(lookaheadToken);
			return new RuleInstance(NodeType.Rule_KeyValuePair, children.ToArray());
		}

	}

}
