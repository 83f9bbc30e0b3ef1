using System;
using antlr;
using AST = antlr.collections.AST;

namespace OpenAccess.RT.OQL {
/// <summary>
/// First walk over the OQL tree, before any typing: it collects the imports, the extent
/// definitions and the iterator variables, and finds the extent the query ranges over.
/// imports maps each short name or alias to the full class name, extents maps each defined extent
/// name to its class name, and variables maps each iterator name to its label node in the tree, so
/// that typing the node later types the variable. The first iterator of the from clause is the
/// extent iterator: extentIterator is its name, extentName the extent it runs over and
/// extentClassName the class of that extent when a define extent names one.
/// </summary>
public class OQLVariablesWalker : antlr.TreeParser {
	private OQLParser parser;

	internal OQLMap imports = new OQLMap();
	internal OQLMap variables = new OQLMap();
	internal OQLMap extents = new OQLMap();
	internal string extentIterator = null;
	internal string extentName = null;
	internal string extentClassName = null;

	public OQLVariablesWalker(OQLParser p) {
		parser = p;
		tokenNames = OQLTypesWalker.tokenNames_;
	}

	/// <summary>
	/// Errors go to the parser's list, with those of the other stages.
	/// </summary>
	public override void reportError(RecognitionException ex) {
		parser.reportError(ex);
	}

	public override void reportError(string s) {
		parser.reportError(s);
	}

	public override void reportWarning(string s) {
	}

	public void queryProgram(AST _t) {
		for (AST t = _t; t != null; t = t.getNextSibling()) {
			walk(t);
		}
		// The extent of the first iterator may have been defined by name.
		if (extentName != null) {
			extentClassName = (string)extents.get(extentName);
		}
	}

	private void walk(AST t) {
		switch (t.Type) {
			case OQLVariablesWalkerTokenTypes.LITERAL_import:
				importDeclaration(t);
				return;
			case OQLVariablesWalkerTokenTypes.LITERAL_extent:
				extentDefinition(t);
				return;
			case OQLVariablesWalkerTokenTypes.LITERAL_from:
				bool first = true;
				for (AST c = t.getFirstChild(); c != null; c = c.getNextSibling()) {
					if (c.Type == OQLVariablesWalkerTokenTypes.ITERATOR_DEFINITION) {
						iteratorDefinition(c, first && extentIterator == null);
						first = false;
					} else {
						walk(c);
					}
				}
				return;
			case OQLVariablesWalkerTokenTypes.ITERATOR_DEFINITION:
				iteratorDefinition(t, false);
				return;
		}
		for (AST c = t.getFirstChild(); c != null; c = c.getNextSibling()) {
			walk(c);
		}
	}

	/// <summary>
	/// ITERATOR_DEFINITION(label, expression): the label becomes a variable; the expression may
	/// hold iterators of its own.
	/// </summary>
	private void iteratorDefinition(AST t, bool extent) {
		AST label = t.getFirstChild();
		if (label == null || label.Type != OQLVariablesWalkerTokenTypes.Identifier) {
			reportError(new NoViableAltException(label == null ? (AST)ASTNULL : label));
			return;
		}
		AST expr = label.getNextSibling();
		string name = ((OQLAST)label).getLabel();
		if (variables.containsKey(name)) {
			reportError(new RecognitionException("The iterator \"" + name + "\" is defined more than once."));
		} else {
			variables.put(name, label);
		}
		if (extent) {
			extentIterator = name;
			if (expr != null && expr.Type == OQLVariablesWalkerTokenTypes.Identifier) {
				extentName = ((OQLAST)expr).getLabel();
			}
		}
		if (expr != null) {
			walk(expr);
		}
	}

	/// <summary>
	/// import(name [, as(alias)]): the alias, or else the last part of the name, stands for the
	/// full name.
	/// </summary>
	private void importDeclaration(AST t) {
		AST nameNode = t.getFirstChild();
		if (nameNode == null) {
			reportError(new NoViableAltException((AST)ASTNULL));
			return;
		}
		string fullName = qualifiedName(nameNode);
		string alias = null;
		AST asNode = nameNode.getNextSibling();
		if (asNode != null && asNode.Type == OQLVariablesWalkerTokenTypes.LITERAL_as && asNode.getFirstChild() != null) {
			alias = ((OQLAST)asNode.getFirstChild()).getLabel();
		} else {
			int i = fullName.LastIndexOf('.');
			alias = i < 0 ? fullName : fullName.Substring(i + 1);
		}
		imports.put(alias, fullName);
	}

	/// <summary>
	/// extent(name, class): the extent called name covers the class.
	/// </summary>
	private void extentDefinition(AST t) {
		AST nameNode = t.getFirstChild();
		AST classNode = nameNode == null ? null : nameNode.getNextSibling();
		if (classNode == null) {
			reportError(new NoViableAltException((AST)ASTNULL));
			return;
		}
		extents.put(((OQLAST)nameNode).getLabel(), qualifiedName(classNode));
	}

	/// <summary>
	/// The dotted name a tree of TOK_DOT nodes and identifiers stands for.
	/// </summary>
	private string qualifiedName(AST t) {
		if (t.Type == OQLVariablesWalkerTokenTypes.TOK_DOT) {
			AST left = t.getFirstChild();
			AST right = left == null ? null : left.getNextSibling();
			if (right == null) {
				reportError(new NoViableAltException(t));
				return "";
			}
			return qualifiedName(left) + "." + qualifiedName(right);
		}
		if (t.Type != OQLVariablesWalkerTokenTypes.Identifier) {
			reportError(new NoViableAltException(t));
			return "";
		}
		return ((OQLAST)t).getLabel();
	}
}
}
