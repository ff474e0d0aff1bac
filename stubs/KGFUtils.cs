// Stand-in for the KGFUtils plug-in (not here): Creator names the namespace and uses nothing from it.
namespace KGFUtils.Settings { }
