/*
 * Integer token type ids for an OQL variables tree walker: special markers, punctuation and
 * literal token kinds, upper-case construct names, and keyword literals. All ids are distinct and
 * rise in declaration order. The members are public const, so their values are copied into any
 * code that uses them at compile time. Changing a value therefore needs that code to be rebuilt.
 * They can serve directly as case labels in a switch.
 */
namespace OpenAccess.RT.OQL
{
    public class OQLVariablesWalkerTokenTypes
    {
        /// <summary>
        /// End-of-input marker; no constant has the value 2.
        /// </summary>
        public const int EOF = 1;
        public const int NULL_TREE_LOOKAHEAD = 3;
        /// <summary>
        /// Ids 4 to 47 name lexer-level token kinds, from literals and punctuation to operators,
        /// identifiers, whitespace and comments.
        /// </summary>
        public const int TOK_TIMESTAMP_LITERAL = 4;
        public const int TOK_ORDER_BY = 5;
        /// <summary>
        /// Name-character kinds have their own ids alongside the punctuation tokens.
        /// </summary>
        public const int NameFirstCharacter = 6;
        public const int NameCharacter = 7;
        public const int TOK_RPAREN = 8;
        public const int TOK_LPAREN = 9;
        public const int TOK_COMMA = 10;
        public const int TOK_SEMIC = 11;
        public const int TOK_DOTDOT = 12;
        public const int TOK_COLON = 13;
        public const int TOK_INDIRECT = 14;
        public const int TOK_EQ = 15;
        public const int TOK_PLUS = 16;
        public const int TOK_MINUS = 17;
        public const int TOK_SLASH = 18;
        public const int TOK_STAR = 19;
        public const int TOK_LE = 20;
        public const int TOK_GE = 21;
        public const int TOK_NE = 22;
        /// <summary>
        /// Not-equal has two ids, as do AND and OR at 29 to 32, so a test against one of these ids
        /// does not match its twin.
        /// </summary>
        public const int TOK_NE_2 = 23;
        public const int TOK_LT = 24;
        public const int TOK_GT = 25;
        public const int TOK_LBRACK = 26;
        public const int TOK_RBRACK = 27;
        public const int TOK_DOLLAR = 28;
        public const int TOK_AND = 29;
        public const int TOK_AND_2 = 30;
        public const int TOK_OR = 31;
        public const int TOK_OR_2 = 32;
        public const int TOK_NOT = 33;
        public const int TOK_ABS = 34;
        public const int TOK_UNSIGNED_INTEGER = 35;
        public const int TOK_APPROXIMATE_NUMERIC_LITERAL = 36;
        /// <summary>
        /// Numeric, date and time literal kinds each have their own id, split between 4 and 35 to
        /// 39.
        /// </summary>
        public const int TOK_EXACT_NUMERIC_LITERAL = 37;
        public const int TOK_DATE_LITERAL = 38;
        public const int TOK_TIME_LITERAL = 39;
        public const int CharLiteral = 40;
        public const int StringLiteral = 41;
        public const int Identifier = 42;
        public const int DereferenceIdentifier = 43;
        /// <summary>
        /// Whitespace, newline and both comment forms have ids of their own, like any other token
        /// kind.
        /// </summary>
        public const int WhiteSpace = 44;
        public const int NewLine = 45;
        public const int CommentLine = 46;
        public const int MultiLineComment = 47;
        /// <summary>
        /// Ids 48 to 53 are upper-case construct names rather than punctuation or keywords.
        /// </summary>
        public const int ITERATOR_DEFINITION = 48;
        public const int TYPE_CAST = 49;
        public const int FOR_ALL = 50;
        public const int EXISTS = 51;
        public const int COMPARISON_MODIFICATOR = 52;
        public const int GROUP_BY = 53;
        /// <summary>
        /// From 54 on, LITERAL_ followed by a word is the id for that keyword, such as select at 62
        /// and where at 66.
        /// </summary>
        public const int LITERAL_import = 54;
        public const int LITERAL_define = 55;
        public const int LITERAL_extent = 56;
        public const int LITERAL_for = 57;
        /// <summary>
        /// TOK_DOT, at 58, sits among the keyword ids rather than with the other punctuation.
        /// </summary>
        public const int TOK_DOT = 58;
        public const int LITERAL_as = 59;
        public const int LITERAL_query = 60;
        public const int LITERAL_undefine = 61;
        public const int LITERAL_select = 62;
        public const int LITERAL_distinct = 63;
        public const int LITERAL_from = 64;
        public const int LITERAL_in = 65;
        public const int LITERAL_where = 66;
        public const int LITERAL_group = 67;
        public const int LITERAL_by = 68;
        public const int LITERAL_having = 69;
        public const int LITERAL_asc = 70;
        public const int LITERAL_desc = 71;
        /// <summary>
        /// TOK_ORELSE and TOK_ANDTHEN, at 72 and 76, are interleaved with the keyword ids.
        /// </summary>
        public const int TOK_ORELSE = 72;
        public const int LITERAL_all = 73;
        public const int LITERAL_forall = 74;
        public const int LITERAL_exists = 75;
        public const int TOK_ANDTHEN = 76;
        public const int LITERAL_any = 77;
        public const int LITERAL_some = 78;
        public const int LITERAL_like = 79;
        /// <summary>
        /// The numbering skips 80, so union follows like directly at 81.
        /// </summary>
        public const int LITERAL_union = 81;
        public const int LITERAL_except = 82;
        public const int LITERAL_mod = 83;
        public const int LITERAL_intersect = 84;
        public const int LITERAL_listtoset = 85;
        public const int LITERAL_element = 86;
        public const int LITERAL_flatten = 87;
        public const int LITERAL_first = 88;
        public const int LITERAL_last = 89;
        public const int LITERAL_unique = 90;
        /// <summary>
        /// The aggregate keywords sum, min, max, avg and count take ids 91 to 95 in a row.
        /// </summary>
        public const int LITERAL_sum = 91;
        public const int LITERAL_min = 92;
        public const int LITERAL_max = 93;
        public const int LITERAL_avg = 94;
        public const int LITERAL_count = 95;
        public const int LITERAL_is_undefined = 96;
        public const int LITERAL_is_defined = 97;
        /// <summary>
        /// Ids 98 to 117 cover type keywords: struct and the collection kinds, then the scalar
        /// types, the date and time types, and dictionary.
        /// </summary>
        public const int LITERAL_struct = 98;
        public const int LITERAL_array = 99;
        public const int LITERAL_set = 100;
        public const int LITERAL_bag = 101;
        public const int LITERAL_list = 102;
        public const int LITERAL_unsigned = 103;
        public const int LITERAL_short = 104;
        public const int LITERAL_long = 105;
        public const int LITERAL_float = 106;
        public const int LITERAL_double = 107;
        public const int LITERAL_char = 108;
        public const int LITERAL_string = 109;
        public const int LITERAL_boolean = 110;
        public const int LITERAL_octet = 111;
        public const int LITERAL_enum = 112;
        public const int LITERAL_date = 113;
        public const int LITERAL_time = 114;
        public const int LITERAL_interval = 115;
        public const int LITERAL_timestamp = 116;
        public const int LITERAL_dictionary = 117;
        /// <summary>
        /// The keywords nil, undefined, true and false close the table at 118 to 121; 121 is the
        /// largest id.
        /// </summary>
        public const int LITERAL_nil = 118;
        public const int LITERAL_undefined = 119;
        public const int LITERAL_true = 120;
        public const int LITERAL_false = 121;
    }
}
