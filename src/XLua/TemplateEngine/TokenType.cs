/*
 * Lists three kinds of template token: Code, Eval and Text.
 */
namespace XLua.TemplateEngine
{
    public enum TokenType
    {
        Code,
        Eval,
        Text
    }
}
