// Stand-in for the maker's Torrivo.Utilities assembly: the member named by a property accessor.
using System.Linq.Expressions;

namespace Torrivo.Utilities;

public class ExpressionHelpers
{
	public static ExpressionHelpers Default { get; } = new();

	/// <summary>
	/// "P" for x => x.P (also through a conversion such as x => (object)x.P).
	/// </summary>
	public string GetPropertyName(LambdaExpression expression)
	{
		var body = expression.Body is UnaryExpression { NodeType: ExpressionType.Convert } convert ? convert.Operand : expression.Body;
		return body is MemberExpression member
			? member.Member.Name
			: throw new ArgumentException($"{expression} does not name a property.", nameof(expression));
	}
}
