/*
 * Carries serializer formatting choices; AsIndented is a ready preset requesting indented output.
 */
using System.Text.Json.Serialization;

namespace caltaVan.Json;

public readonly record struct SerializeOptions(bool Indented) {
	public static readonly SerializeOptions AsIndented = new(true);
}
