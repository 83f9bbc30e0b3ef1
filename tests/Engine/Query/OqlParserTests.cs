using System;
using System.IO;
using System.Text;
using antlr;
using antlr.collections;
using OpenAccess.Exceptions;
using OpenAccess.RT;
using OpenAccess.RT.OQL;
using com.valvirel.core.jdo;
using Xunit;

namespace Tests.Engine.Query
{
    /// <summary>
    /// The front of the OQL chain: OQLLexer and OQLParser turn the text into the tree the
    /// walkers read, and parseOQL turns lexical errors into the product's own query exception.
    /// </summary>
    public class OqlParserTests
    {
        /// <summary>
        /// The tree of text in LISP form, node labels only: " ( root child ... )".
        /// </summary>
        static string Tree(string text)
        {
            OQLParser parser = new OQLParser(new OQLLexer(new CharBuffer(new StringReader(text))));
            parser.setASTNodeClass("OpenAccess.RT.OQLAST");
            parser.queryProgram();
            StringBuilder sb = new StringBuilder();
            Append(sb, parser.getAST());
            return sb.ToString();
        }

        static void Append(StringBuilder sb, AST t)
        {
            bool children = t.getFirstChild() != null;
            if (children)
                sb.Append(" (");
            sb.Append(' ').Append(((OQLAST)t).getLabel());
            for (AST c = t.getFirstChild(); c != null; c = c.getNextSibling())
                Append(sb, c);
            if (children)
                sb.Append(" )");
        }

        [Fact]
        public void SelectWithWhereParameterAndOrderByBecomesOneTree()
        {
            Assert.Equal(
                " ( SELECT * ( from ( ITERATOR_DEFINITION x PersonExtent ) ) ( where ( and ( = ( . x name ) ( $ 1 ) ) ( > ( . x age ) 18 ) ) ) ( order by ( . x name ) desc ) )",
                Tree("SELECT * from PersonExtent AS x where x.name = $1 and x.age > 18 order by x.name desc"));
        }

        [Fact]
        public void AndBindsTighterThanOrAndNotLikeIsOneOperator()
        {
            Assert.Equal(
                " ( where ( or ( = a 1 ) ( and ( not like b x* ) ( < c 2.5 ) ) ) )",
                Tree("where a = 1 or b not like \"x*\" and c < 2.5"));
        }

        [Fact]
        public void UnterminatedStringStopsTheParseWithItsPosition()
        {
            QueryDetails details = new QueryDetails();
            details.setFilter("select * from PersonExtent x where x.name = 'abc");
            QueryException e = Assert.Throws<QueryException>(() => OQLParser.parseOQL(new OQLQueryParser(null), details));
            Assert.Contains("line 1:45", e.Message);
        }
    }
}
