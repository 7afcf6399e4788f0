/*
 * Keeps a list of effects so one parameter value can be written into all of them with a single
 * call. Set registers an effect and Clear empties the list. Each ParametersSet overload loops over
 * the list and sets the named parameter with its own value type. The list keeps duplicates, so an
 * effect added twice is simply written twice.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    public class EffectManager
    {
        // エフェクトリンク用リスト
        List<Effect> listEffect = new List<Effect>();

        // エフェクトリストの初期化
        public void Clear()
        {
            // This drops the references only; the effects themselves are not disposed here.
            listEffect.Clear();
        }

        // エフェクトリスト用リストにエフェクトを追加
        public void Set(Effect effect)
        {
            listEffect.Add(effect);
        }

        // パラメータの一斉リンク
        public void ParametersSet(string parameterName, int parameter)
        {
            foreach (Effect effect in listEffect)
            {
                // The name is looked up in each effect on every call. So every registered effect
                // must define this parameter with a type that accepts the value; the same holds
                // for every overload below.
                effect.Parameters[parameterName].SetValue(parameter);
            }
        }

        public void ParametersSet(string parameterName, float parameter)
        {
            foreach (Effect effect in listEffect)
            {
                effect.Parameters[parameterName].SetValue(parameter);
            }
        }

        public void ParametersSet(string parameterName, Vector2 parameter)
        {
            foreach (Effect effect in listEffect)
            {
                effect.Parameters[parameterName].SetValue(parameter);
            }
        }

        public void ParametersSet(string parameterName, Vector3 parameter)
        {
            foreach (Effect effect in listEffect)
            {
                effect.Parameters[parameterName].SetValue(parameter);
            }
        }

        public void ParametersSet(string parameterName, Vector4 parameter)
        {
            foreach (Effect effect in listEffect)
            {
                effect.Parameters[parameterName].SetValue(parameter);
            }
        }

        public void ParametersSet(string parameterName, Matrix parameter)
        {
            foreach (Effect effect in listEffect)
            {
                effect.Parameters[parameterName].SetValue(parameter);
            }
        }
    }
}
