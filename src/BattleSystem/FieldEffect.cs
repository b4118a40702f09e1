/*
 * Wraps a FieldEffectData record for battle. It copies the name, help text, colour and image for
 * display, and forwards exec and beforeExec to the data's FieldEffectScript. Unless the script
 * overrides beforeExec, that call only waits one frame, as defined in ActionScript.
 */
using Cysharp.Threading.Tasks;
using System;
namespace BattleSystem
{

    /// <summary>
    /// フィールド効果 クラス
    /// </summary>
    public class FieldEffect
    {
        public string name { get; }

        public string help { get; }

        /// <summary>
        /// This is the same script object the data holds, so every FieldEffect built from one data
        /// record shares it.
        /// </summary>
        FieldEffectScript script { get; }
        public UnityEngine.Color color;

        public UnityEngine.Texture2D image;


        public FieldEffect(FieldEffectData data)
        {
            script = data.script;
            color = data.color;

            help = data.help;
            name = data.name;
            image = data.image;

        }

        /// <summary>
        /// フィールド効果の処理を実行
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public async UniTask exec(ActionArgs args)
        {
            await script.exec(args);
        }
        /// <summary>
        /// フィールド効果の行動開始処理を実行
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public async UniTask beforeExec(ActionArgs args)
        {
            await script.beforeExec(args);
        }


      

    }
}
