// Stand-in for the maker's Torrivo.DependencyInjection assembly: the attributes that mark
// properties for property injection and classes that the AddAllAs* scans leave out.
namespace Torrivo.DependencyInjection;

/// <summary>
/// The property is filled from the container whenever the container creates its owner.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class InjectAttribute : Attribute { }

/// <summary>
/// The class is registered only by an explicit registration, never by AddAllAsScoped/AddAllAsTransient.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class ExplicitOnlyAttribute : Attribute { }
