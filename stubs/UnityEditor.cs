// Stand-in for the Unity editor's namespaces (UnityEditor, UnityEditor.SceneManagement), which the
// editor-only PrefabEvolution files name; the editor is not here.
namespace UnityEditor { public static class EditorApplication { } }
namespace UnityEditor.SceneManagement { public static class EditorSceneManager { } }
