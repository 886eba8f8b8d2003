/*
 * Evaluates an arithmetic text expression to a double. The string is split into a flat token list
 * with each token's parenthesis depth stored in step. Groups are then reduced from the last opened
 * to the first: each pass collapses one group to a single number whose step drops by one, so it
 * joins the enclosing group, and a final pass at depth 0 leaves the result in the first token.
 * Inside a group the phases run in this order: constants, powers and exponent notation, functions,
 * multiplication and division, then addition, subtraction and comparison. Failures come back as
 * negative state codes.
 */
using System;
using System.Collections;
using System.Globalization;
using Cad.CyUtil;
using Cad.JalneRel.Collections;

namespace Cad.JalneRel {

  //文本表达式计算器
  public class TextCalculator {
    /// <summary>
    /// type holds an ITEM_TYPE value or ITEM_KIND_NUMBER, and val holds the number or a reduced
    /// result. ITEM_TYPE_NONE marks a token that a reduction has consumed; GetUnitState removes it
    /// later.
    /// </summary>
    private class Token {
      public int type = ITEM_TYPE_NONE;
      public int step = 0; //语法等级
      public double val = 0;
      public Token() { }
    }

    /// <summary>
    /// 构成表达式的元素的类
    /// </summary>
    private class TokenCollection : CollectionBase {
      public int Add(Token val) {
        return (List.Add(val));
      }
      public int IndexOf(Token val) {
        return (List.IndexOf(val));
      }
      public void Remove(Token val) {
        List.Remove(val);
      }
      public Token this[int i] {
        get { return (Token)List[i]; }
        set { List[i] = value; }
      }
    }



    const int ITEM_TYPE_NONE = -1;
    const int ITEM_TYPE_ADDITION = 0;
    const int ITEM_TYPE_SUBTRACTION = 1;
    const int ITEM_TYPE_MULTIPLICATION = 2;
    const int ITEM_TYPE_DIVISION = 3;
    const int ITEM_TYPE_POWER = 4;
    const int ITEM_TYPE_LPAREN = 5;
    const int ITEM_TYPE_RPAREN = 6;
    const int ITEM_TYPE_EQUAL = 7;
    const int ITEM_TYPE_TAN = 8;
    const int ITEM_TYPE_COS = 9;
    const int ITEM_TYPE_SIN = 10;
    const int ITEM_TYPE_ATAN = 11;
    const int ITEM_TYPE_ACOS = 12;
    const int ITEM_TYPE_ASIN = 13;
    const int ITEM_TYPE_SQRT = 14;
    const int ITEM_TYPE_PI = 15;
    const int ITEM_TYPE_NOTEQUAL = 16;
    const int ITEM_TYPE_EXPONENT = 17;
    const int ITEM_TYPE_END = 18;
    const int ITEM_KIND_NUMBER = 100;
    const double RAD = 3.141592654;

    /// <summary>
    /// This list is per-instance working state and is cleared on every Calculate call; the static
    /// overload builds a fresh calculator for each call.
    /// </summary>
    private TokenCollection _UnitCollection = new TokenCollection();


    public TextCalculator() {
    }

    public static double Calculate( string expression, out TextCalculatorResult result ) {
      result = TextCalculatorResult.Ok;
      TextCalculator tmp = new TextCalculator();
      int nRet;
      double ret = tmp.Calculate( expression, out nRet );
      if ( nRet != 0 ) {
        result = TextCalculatorResult.UnknownError;
        return 0;
      }
      return ret;
    }
    //取得step值为a的UnitCollection队列, b为前端, c为后端
    private bool GetUnitState( int a, out int b, out int c ) {
      // First purges every NONE token. Because that shifts indexes, callers must call again after
      // each phase rather than reuse old bounds. Then c becomes the last token with step a and b
      // the start of the contiguous run ending there. Example: with steps 1,1,1,2,2,1,0 and a = 1,
      // the result is b = c = 5. When nothing matches, the result is false unless token 0 has that
      // step.
      int i;
      for ( i = _UnitCollection.Count - 1; i >= 0; i-- ) {
        if ( _UnitCollection[i].type == ITEM_TYPE_NONE ) {
          _UnitCollection.Remove( _UnitCollection[i] );
        }
      }

      for ( i = _UnitCollection.Count - 1; i > 0; i-- ) {
        if ( _UnitCollection[i].step == a ) {
          break;
        }
      }

      c = i;

      for ( i = c; i >= 0; i-- ) {
        if ( _UnitCollection[i].step != a ) {
          break;
        }
      }

      b = i + 1;

      if ( b > c ) {
        return false;
      }

      return true;
    }

    /// <summary>
    /// 解析step取值为a的UnitCollection队列, 并计算
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    private int OptimizeUnitState( int a ) {
      int i;
      int ii;    //start point
      int i3;    //end point
      int i2;
      double val = 0;    //当前的值(double)
      double tmpVal = 0;
      double tmpVal2 = 0;
      double tmpVal3 = 0;
      if ( GetUnitState( a, out ii, out i3 ) ) {
        i = ii;
      } else {
        return -10;
      }
      for ( i = ii; i <= i3; i++ ) {
        if ( _UnitCollection[i].type == ITEM_TYPE_PI ) {
          _UnitCollection[i].type = ITEM_KIND_NUMBER;
          _UnitCollection[i].val = Math.PI;
        }
      }

      if ( GetUnitState( a, out ii, out i3 ) ) {
        i = ii;
      } else {
        return -11;
      }

      // 处理指数, 这里预认底只能是个简单的数
      for ( i = ii; i <= i3 - 2; i++ ) {
        if ( _UnitCollection[i].type == ITEM_KIND_NUMBER ) {
          if ( _UnitCollection[i + 1].type == ITEM_TYPE_POWER ) {    //如果指数
            i2 = 2;
            double dSign = 1;
            if ( _UnitCollection[i + 2].type == ITEM_TYPE_SUBTRACTION || _UnitCollection[i + 2].type == ITEM_TYPE_ADDITION ) {
              // The sign counts only when a token follows it inside the run; otherwise the sign
              // itself fails the number test and the power is left alone.
              if ( i + 3 <= i3 ) {
                if ( _UnitCollection[i + 2].type == ITEM_TYPE_SUBTRACTION ) {
                  dSign = -1;
                }
                i2 = 3;
              }
            }

            if ( _UnitCollection[i + i2].type == ITEM_KIND_NUMBER ) {
              if ( Util.Abs( _UnitCollection[i].val ) > 1e-10 ) {
                // a^b
                tmpVal2 = _UnitCollection[i + i2].val * dSign;
                tmpVal3 = Math.Pow( _UnitCollection[i].val, tmpVal2 );
              } else {
                tmpVal3 = 0;
              }
              _UnitCollection[i].val = tmpVal3;
              _UnitCollection[i + 1].type = ITEM_TYPE_NONE;
              _UnitCollection[i + 2].type = ITEM_TYPE_NONE;
              if ( i2 == 3 ) {
                _UnitCollection[i + 3].type = ITEM_TYPE_NONE;
              }
            }
          }

          if ( _UnitCollection[i + 1].type == ITEM_TYPE_EXPONENT ) {    //科学计数法
            i2 = 2;
            double dSign = 1;
            if ( _UnitCollection[i + 2].type == ITEM_TYPE_SUBTRACTION || _UnitCollection[i + 2].type == ITEM_TYPE_ADDITION ) {
              if ( i + 3 <= i3 ) {
                if ( _UnitCollection[i + 2].type == ITEM_TYPE_SUBTRACTION ) {
                  dSign = -1;
                }
                i2 = 3;
              }
            }

            if ( _UnitCollection[i + i2].type == ITEM_KIND_NUMBER ) {
              tmpVal = Math.Log( 10 );
              tmpVal2 = _UnitCollection[i + i2].val * dSign;
              double dFactor = Math.Exp( tmpVal * tmpVal2 );
              tmpVal3 = _UnitCollection[i].val * dFactor;
              _UnitCollection[i].val = tmpVal3;
              _UnitCollection[i + 1].type = ITEM_TYPE_NONE;
              _UnitCollection[i + 2].type = ITEM_TYPE_NONE;
              if ( i2 == 3 ) {
                _UnitCollection[i + 3].type = ITEM_TYPE_NONE;
              }
            }
          }
        }
      }

      if ( GetUnitState( a, out ii, out i3 ) ) {
        i = ii;
      } else {
        return -12;
      }

      // 处理三角函数
      for ( i = ii; i <= i3; i++ ) {
        bool bIsOk;
        if ( i + 1 < _UnitCollection.Count ) {
          bIsOk = _UnitCollection[i + 1].type == ITEM_KIND_NUMBER;
        } else {
          bIsOk = false;
        }

        switch ( _UnitCollection[i].type ) {
          case ITEM_TYPE_TAN:
            if ( bIsOk ) {
              tmpVal2 = _UnitCollection[i + 1].val * Math.PI / 180;
              //控制正奇异值
              if ( Util.Abs( Util.Cos( tmpVal2 ) ) < 0.0000001 ) {
                tmpVal3 = 10E+9;	//error
              } else {
                tmpVal3 = Math.Tan( tmpVal2 );
              }
              _UnitCollection[i].val = tmpVal3;
              _UnitCollection[i].type = ITEM_KIND_NUMBER;
              _UnitCollection[i + 1].type = ITEM_TYPE_NONE;
            }
            break;

          case ITEM_TYPE_COS:
            if ( bIsOk ) {
              tmpVal2 = _UnitCollection[i + 1].val * Math.PI / 180;
              tmpVal3 = Util.Cos( tmpVal2 );
              _UnitCollection[i].val = tmpVal3;
              _UnitCollection[i].type = ITEM_KIND_NUMBER;
              _UnitCollection[i + 1].type = ITEM_TYPE_NONE;
            }
            break;

          case ITEM_TYPE_SIN:
            if ( bIsOk ) {
              tmpVal2 = _UnitCollection[i + 1].val * Math.PI / 180;
              tmpVal3 = Util.Sin( tmpVal2 );
              _UnitCollection[i].val = tmpVal3;
              _UnitCollection[i].type = ITEM_KIND_NUMBER;
              _UnitCollection[i + 1].type = ITEM_TYPE_NONE;
            }
            break;

          case ITEM_TYPE_SQRT:
            if ( bIsOk ) {
              tmpVal3 = Math.Sqrt( _UnitCollection[i + 1].val );
              _UnitCollection[i].val = tmpVal3;
              _UnitCollection[i].type = ITEM_KIND_NUMBER;
              _UnitCollection[i + 1].type = ITEM_TYPE_NONE;
            }
            break;

          case ITEM_TYPE_ATAN:
            if ( bIsOk ) {
              tmpVal3 = Math.Atan( _UnitCollection[i + 1].val ) * 180 / Math.PI;
              _UnitCollection[i].val = tmpVal3;
              _UnitCollection[i].type = ITEM_KIND_NUMBER;
              _UnitCollection[i + 1].type = ITEM_TYPE_NONE;
            }
            break;

          case ITEM_TYPE_ACOS:
            if ( bIsOk ) {
              tmpVal3 = Math.Acos( _UnitCollection[i + 1].val ) * 180 / Math.PI;
              _UnitCollection[i].val = tmpVal3;
              _UnitCollection[i].type = ITEM_KIND_NUMBER;
              _UnitCollection[i + 1].type = ITEM_TYPE_NONE;
            }
            break;

          case ITEM_TYPE_ASIN:
            if ( bIsOk ) {
              tmpVal3 = Math.Asin( _UnitCollection[i + 1].val ) * 180 / Math.PI;
              _UnitCollection[i].val = tmpVal3;
              _UnitCollection[i].type = ITEM_KIND_NUMBER;
              _UnitCollection[i + 1].type = ITEM_TYPE_NONE;
            }
            break;
        }
      }

      if ( GetUnitState( a, out ii, out i3 ) ) {
        i = ii;
      } else {
        return -13;
      }

      // 处理* /
      for ( i = ii + 1; i <= i3; i++ ) {
        double dSign = 1;
        switch ( _UnitCollection[i].type ) {
          case ITEM_TYPE_MULTIPLICATION:
          case ITEM_TYPE_DIVISION:
            if ( _UnitCollection[i - 1].type == ITEM_KIND_NUMBER ) {
              tmpVal3 = _UnitCollection[i - 1].val;
              int iCount = 0;
              int nStart = i;
              while ( nStart <= i3 ) { //连续乘除
                int nItem = 2;

                bool bIsOk = _UnitCollection[nStart + 1].type == ITEM_KIND_NUMBER;
                if ( !bIsOk ) {
                  for ( int n = nStart + 1; n <= i3 && !bIsOk; n++ ) {
                    if ( _UnitCollection[n].type != ITEM_TYPE_SUBTRACTION && _UnitCollection[n].type != ITEM_TYPE_ADDITION ) {
                      break;
                    }
                    bIsOk = _UnitCollection[n + 1].type == ITEM_KIND_NUMBER;
                    if ( _UnitCollection[n].type == ITEM_TYPE_SUBTRACTION ) {
                      dSign *= -1;
                    }

                    if ( _UnitCollection[n].type == ITEM_TYPE_ADDITION ) {
                      dSign *= 1;
                    }

                    nItem = n - nStart + 2;
                  }
                }
                if ( !bIsOk ) {
                  return -14; //wrong format
                }
                if ( _UnitCollection[nStart].type == ITEM_TYPE_MULTIPLICATION ) {
                  tmpVal3 *= _UnitCollection[nStart + nItem - 1].val * dSign;
                  dSign = 1;

                } else if ( _UnitCollection[nStart].type == ITEM_TYPE_DIVISION ) {//除
                  // A divisor of magnitude up to 1e-9 yields 1e10 with the sign of dSign instead
                  // of dividing.
                  if ( Util.Abs( _UnitCollection[nStart + nItem - 1].val ) > 1e-9 ) {
                    tmpVal3 /= _UnitCollection[nStart + nItem - 1].val * dSign;
                  } else {
                    tmpVal3 = 10E+9 * dSign;	//error
                  }

                  dSign = 1;
                }

                for ( int u = nStart; u < nStart + nItem; u++ ) {
                  _UnitCollection[u].type = ITEM_TYPE_NONE;
                }

                nStart += nItem;

                if ( _UnitCollection[nStart].type == ITEM_TYPE_MULTIPLICATION || _UnitCollection[nStart].type == ITEM_TYPE_DIVISION ) {
                  iCount += nItem;
                  continue;
                }

                break;
              }
              _UnitCollection[i - 1].val = tmpVal3;
              i += iCount;
            }
            break;
        }
      }

      //   对各个节点的加减进行运算
      if ( GetUnitState( a, out ii, out i3 ) ) {
        i = ii;
      } else {
        return -15;
      }

      // Keeps a running total and a pending operator that starts as addition. Every non-number
      // except '(' becomes the pending operator, including ')' and the end marker. A leading minus
      // subtracts from 0, so -5 gives -5. == gives 1 when the two values differ by less than 1e-4
      // and 0 otherwise; != gives the reverse. A number pending on a leftover * or function
      // returns -16.
      val = 0;
      int iCount2 = 0;
      int nOpType = ITEM_TYPE_ADDITION;
      for ( int w = ii; w <= i3; w++ ) {
        if ( _UnitCollection[w].type == ITEM_KIND_NUMBER ) {
          tmpVal = _UnitCollection[w].val;
          if ( nOpType == ITEM_TYPE_ADDITION ) {
            val += tmpVal;
          } else if ( nOpType == ITEM_TYPE_SUBTRACTION ) {
            val -= tmpVal;

          } else if ( nOpType == ITEM_TYPE_EQUAL ) {
            if ( Util.Abs( val - tmpVal ) < 0.0001 ) {
              val = 1;
            } else {
              val = 0;
            }

          } else if ( nOpType == ITEM_TYPE_NOTEQUAL ) {
            if ( Util.Abs( val - tmpVal ) < 0.0001 ) {
              val = 0;
            } else {
              val = 1;
            }

          } else if ( nOpType != ITEM_TYPE_RPAREN && nOpType != ITEM_TYPE_LPAREN ) {
            return -16;
          }
          iCount2++;
        } else if ( _UnitCollection[w].type != ITEM_TYPE_LPAREN ) {
          nOpType = _UnitCollection[w].type;
        }
      }
      // The group's first token, its '(' in a bracketed group, takes the result, and lowering its
      // step merges it into the enclosing group.
      if ( iCount2 > 0 ) { //若更改过该unit
        _UnitCollection[ii].type = ITEM_KIND_NUMBER;
        _UnitCollection[ii].val = val;
      }

      //修改到该unit的下一个step
      if ( _UnitCollection[ii].step > 0 ) {
        _UnitCollection[ii].step--;
      }

      //the rest item changed to none, do all the above step
      for ( i = ii + 1; i <= i3; i++ ) {
        _UnitCollection[i].type = ITEM_TYPE_NONE;
      }
      GetUnitState( a, out ii, out i3 );
      return 0;
    }

    private bool ParseString( string s, ref double d ) {
      try {
        // Parses with the fixed culture in provider, after Calculate has turned ',' into '.'. Text
        // between operators that fails to parse is dropped without becoming a token. Other
        // exceptions are logged.
        d = Convert.ToDouble( s, provider );
        return true;
      } catch ( OverflowException ) {
        return false;
      } catch ( FormatException ) {
        return false;
      } catch ( ArgumentException ) {
        return false;
      } catch ( Exception ex1 ) {
        Cad.CyUtil.Logging.Log( this, ex1 );
        return false;
      }
    }

    private double Calculate( string expression, out int state ) {
      state = 0;

      _UnitCollection.Clear();

      try {
        int iCount;
        int iLPare = 0;//左括号个数, 用来记录语法中有几对括号, 做语法检查之用
        int iCountN = 0; //
        int nTmp = 0;//字符串长度
        int nLen;//数字的长度
        int nUnitStart = 0;
        int nUnitStart1 = 0;//数字的起始位置
        double dTmp = 0;
        string sTmp;

        bool bCheck = false;//检测一次检测是成功的

        sTmp = expression.Replace( ',', '.' ) + OperatorArray[ITEM_TYPE_END];//附加结束符,防止最后一个项目被少算, 注意: Replace函数永远不会改变原字符串, 会产生新的字符串
        nTmp = sTmp.Length;

        // 把字符串分解成"unit"
        for ( iCount = 0; iCount < nTmp; ) {
          bCheck = false;
          for ( int i = 0; i < OperatorArray.Length; i++ ) {
            if ( iCount + OperatorArray[i].Length <= nTmp ) {
              if ( string.Compare( sTmp, iCount, OperatorArray[i], 0, OperatorArray[i].Length, true ) == 0 ) {
                nUnitStart = iCount;
                if ( nUnitStart > 0 ) {
                  nLen = nUnitStart - nUnitStart1;
                  if ( nLen > 0 ) {
                    string ss1 = sTmp.Substring( nUnitStart1, nLen );
                    if ( ParseString( ss1, ref dTmp ) ) {
                      Token unit1 = new Token();
                      unit1.type = ITEM_KIND_NUMBER;
                      unit1.val = dTmp;
                      _UnitCollection.Add( unit1 );
                      iCountN++;
                    }
                  }
                }

                //-5 中负号表示-1
                if ( ( i == ITEM_TYPE_SUBTRACTION || i == ITEM_TYPE_ADDITION ) ) {  //---, +++ 
                  // Folds a run of signs into one token: each further '-' flips the operator and
                  // '+' keeps it, so both 3--2 and 3-+-2 become 3 + 2. iCount moves past every
                  // extra sign.
                  for ( int x = iCount + 1; x < nTmp; x++ ) {
                    if ( sTmp[x] == '-' ) {
                      if ( i == ITEM_TYPE_SUBTRACTION ) {
                        i = ITEM_TYPE_ADDITION;
                      } else if ( i == ITEM_TYPE_ADDITION ) {
                        i = ITEM_TYPE_SUBTRACTION;
                      }
                      iCount++;
                    } else if ( sTmp[x] == '+' ) {
                      if ( i == ITEM_TYPE_SUBTRACTION ) {
                        i = ITEM_TYPE_SUBTRACTION;
                      } else if ( i == ITEM_TYPE_ADDITION ) {
                        i = ITEM_TYPE_ADDITION;
                      }
                      iCount++;
                    } else {
                      break;
                    }
                  }
                }
                nUnitStart1 = iCount + OperatorArray[i].Length;
                iCount += OperatorArray[i].Length;
                Token unit = new Token();
                unit.type = i;
                _UnitCollection.Add( unit );
                bCheck = true;
                i = OperatorArray.Length;//break; 使i不满足循环条件
              }
            }
          }
          if ( !bCheck ) {
            iCount++;
          }
        }
        if ( iCountN < 1 ) {
          state = -1;
        }

        if ( state != 0 ) {
          return 0;
        }

        if ( _UnitCollection.Count < 1 ) {
          state = -2;
        }

        if ( state != 0 ) {
          return 0;
        }

        IntegerCollection NumberList = new IntegerCollection();

        //算step
        NumberList.Add( 0 );
        // A '(' counts inside the group it opens and a ')' inside the group it closes. After a
        // leading 0, NumberList records the new depth at each '('. The end marker keeps step 0,
        // and unbalanced parentheses give -3.
        for ( iCount = 0; iCount < _UnitCollection.Count - 1; iCount++ ) {
          if ( _UnitCollection[iCount].type == ITEM_TYPE_LPAREN ) {
            iLPare++;
            NumberList.Add( iLPare );
          }

          _UnitCollection[iCount].step = iLPare;
          //本step语法检查, 若位置为右括号, 
          if ( _UnitCollection[iCount].type == ITEM_TYPE_RPAREN ) {
            iLPare--;
          }
        }
        if ( iLPare != 0 ) {
          state = -3;
        }

        if ( state != 0 ) {
          return 0;
        }

        // Example: (1+(2))*(3) records depths 0,1,2,1. The depth 1 pass takes the last run, (3),
        // depth 2 reduces (2), the next depth 1 pass gives 3 from (1+2), and OptimizeUnitState(0)
        // evaluates 3*3. A failed group's code is reduced by 100 times its list position, so -14
        // at position 2 becomes -214.
        for ( iCount = NumberList.Count - 1; iCount > 0; iCount-- ) {
          state = OptimizeUnitState( NumberList[iCount].Value );
          if ( state != 0 ) {
            if ( state < 10 ) {
              state = state - iCount * 100;
            }
            return 0;
          }
        }

        state = OptimizeUnitState( 0 );

        if ( state != 0 ) {
          return 0;
        }

        // If token 0 is not a number here, the result is 0 with state still 0.
        if ( _UnitCollection[0].type == ITEM_KIND_NUMBER ) {
          return _UnitCollection[0].val;
        }

        return 0;

      } catch ( Exception e ) {
        state = -1;
        Cad.CyUtil.Logging.Log( this, e );
        return 0;
      }
    }
    /// <summary>
    /// Each index must equal its ITEM_TYPE constant. The $0 entry is the end marker appended to
    /// every expression so that the last number is parsed.
    /// </summary>
    private static string[] OperatorArray = {"+", "-", "*", "/", "^", "(", ")", "==", "TAN", "COS", "SIN",
      "ATAN", "ACOS","ASIN", "SQRT","PI","!=","E","$0"};//$0防越界检测, 字符串尾匹配,toupper

    /// <summary>
    /// A fixed culture keeps number parsing independent of the machine's regional settings.
    /// </summary>
    private static CultureInfo provider = new CultureInfo( 0x0409 );

  }


}
