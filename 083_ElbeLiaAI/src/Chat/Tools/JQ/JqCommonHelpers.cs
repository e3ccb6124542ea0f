/*
 * Shared jq definitions for querying an input object that has scenes and slides arrays. Each sl_
 * function takes that object as $input and filters one array, then either takes the first match
 * with [0], which is null when nothing matches, or sorts the matches; sl_without_ids alone works
 * on the piped array.
 */
namespace ElbeLia.AI.Chat.Tools.JQ;

internal static class JqCommonHelpers
{
   /// <summary>
   /// Positions are 1-based while .index is compared directly, so sl_scene_by_position with $p = 2
   /// picks the scene whose index is 1. sl_slide_range is inclusive at both ends: from (1, 3) to
   /// (2, 1) keeps scene 1 slides 3 and up plus scene 2 slide 1.
   /// </summary>
   public const string ScenesSlidesPrelude =
      """
      def sl_scene_by_position($input; $p):
        $input.scenes | map(select(.index == ($p - 1)))[0];

      def sl_scene_by_index($input; $i):
        $input.scenes | map(select(.index == $i))[0];

      def sl_scene_by_id($input; $id):
        $input.scenes | map(select(.id == $id))[0];

      def sl_scenes_by_ids($input; $ids):
        $input.scenes | map(select(.id as $sid | ($ids | index($sid)) != null)) | sort_by(.index);

      def sl_all_scenes($input):
        $input.scenes | sort_by(.index);

      def sl_slide_by_label($input; $sceneNumber; $slideNumber):
        $input.slides | map(select(.sceneNumber == $sceneNumber and .slideNumber == $slideNumber))[0];

      def sl_slide_by_id($input; $id):
        $input.slides | map(select(.id == $id))[0];

      def sl_slides_by_ids($input; $ids):
        $input.slides | map(select(.id as $sid | ($ids | index($sid)) != null)) | sort_by(.sceneNumber, .slideNumber);

      def sl_slides_in_scene_by_number($input; $sceneNumber):
        $input.slides | map(select(.sceneNumber == $sceneNumber)) | sort_by(.slideNumber);

      def sl_slides_in_scene_by_id($input; $sceneId):
        $input.slides | map(select(.sceneId == $sceneId)) | sort_by(.slideNumber);

      def sl_slide_range($input; $fromScene; $fromSlide; $toScene; $toSlide):
        $input.slides
        | map(select(
            ((.sceneNumber > $fromScene) or (.sceneNumber == $fromScene and .slideNumber >= $fromSlide))
            and ((.sceneNumber < $toScene) or (.sceneNumber == $toScene and .slideNumber <= $toSlide))
          ))
        | sort_by(.sceneNumber, .slideNumber);

      def sl_without_ids($ids):
        map(select(.id as $sid | ($ids | index($sid)) == null));
      """;
}
