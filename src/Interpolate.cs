/*
 * Static number helpers for animation. They cover frame-based interpolation between two values
 * with an optional mid-range bulge, a symmetric ease-in-out curve and ratio interpolation. They
 * also provide per-call deceleration steps that close part of the remaining distance to a target,
 * for single values and for points.
 */
using UnityEngine;

public class Interpolate
{
    // 補間関数
    public static int Get( int startFrame, int endFrame, int startVal, int endVal, int shift, int frame ) 
    {
        int dif, dif2, i2;
        // A descending range runs backward in time. With startFrame 10 and endFrame 0, frame 2 is
        // mirrored to 8 on the swapped range 0 to 10, giving 80% of the way from startVal to
        // endVal.
        if( startFrame > endFrame ) {
            frame = startFrame - frame + endFrame;
            int temp = startFrame;
            startFrame = endFrame;
            endFrame = temp;
        }
        // Clamping here also covers equal start and end frames, so dif is never zero in the
        // division below.
        if( startFrame >= frame ) return startVal;
        if( endFrame <= frame ) return endVal;
        
        dif = endFrame - startFrame;
        dif2 = endVal - startVal;
        
        i2 = frame - startFrame;
        // Integer division truncates; with frames 0 to 10, values 0 to 100 and frame 3, the result
        // is 30.
        int ret = startVal + dif2 * i2 / dif;
        // The shift term is a parabola that is zero at both ends and equals shift at the midpoint.
        // At frame 5 of 0 to 10, shift 100 adds 100*512*5/10/256 = 100, so a linear 50 becomes
        // 150.
        if( shift != 0 ) ret += shift * ( 1024 - 1024 * i2 / dif ) * i2 / dif / 256;
        return ret;
    }
    public static float GetF( int startFrame, int endFrame, float startVal, float endVal, float shift, int frame ) 
    {
        float dif, dif2, i2;
        if( startFrame > endFrame ) {
            frame = startFrame - frame + endFrame;
            int temp = startFrame;
            startFrame = endFrame;
            endFrame = temp;
        }
        if( startFrame >= frame ) return startVal;
        if( endFrame <= frame ) return endVal;
        
        // Same steps as Get, but the frame differences go through AScomp.toFloat so the division
        // is done in float and is not truncated.
        dif = AScomp.toFloat(endFrame - startFrame);
        dif2 = endVal - startVal;
        
        i2 = AScomp.toFloat(frame - startFrame);
        float ret = startVal + dif2 * i2 / dif;
        if( shift != 0 ) ret += shift * ( 1024f - 1024f * i2 / dif ) * i2 / dif / 256;
        return ret;
    }
    public static int GetZ( int endFrame, int endVal, int frame ) 
    {
        // Linear from 0 at frame 0 with no clamping. Multiplying before dividing keeps precision:
        // endVal 100, endFrame 3 and frame 1 give 33.
        return endVal * frame / endFrame;
    }

    // 'val' から 'endVal' まで減速しながら移動する
    public static float getDecelerationN( float nowVal, float endVal, float ratio, float diffMin, float speedMax = 0 )
    {
        if( nowVal != endVal ) {
            float dif = endVal - nowVal;
            float dif2 = ( dif < 0 ) ? -dif : dif;
            // Within diffMin the value snaps to endVal. Otherwise it moves by ratio of the gap,
            // e.g. from 0 toward 100 with ratio 0.2 it returns 20.
            if( dif2 > diffMin ) {
                float speed;
                // speedMax applies only when it is positive and the whole gap exceeds it; a
                // speedMax of 10 turns that step of 20 into 10.
                if( speedMax > 0 && dif2 > speedMax ) {
                    speed = ( dif > 0 ) ? speedMax : -speedMax;
                }
                else {
                    speed = dif * ratio;
                }
                return nowVal + speed;
            }
        }
        return endVal;
    }
    
    // 'val' から 'endVal' まで減速しながら移動する
    public static float getDeceleration2N( float nowVal, float endVal, float ratio, float diffMin, float speedMax = 0 )
    {
        var difference = endVal - nowVal;
      
        if( Mathf.Abs( AScomp.toFloat( difference ) ) > diffMin ) {
            
            float speed = difference * ratio;
            if(speedMax > 0)
            {
                // Here the computed step itself goes to ZnUtils.limitNumber with -speedMax and
                // speedMax, whereas getDecelerationN tests the size of the gap.
                speed = ZnUtils.limitNumber(speed, -speedMax, speedMax);
            }
            
            return nowVal + speed;
        }

        return endVal;
    }
    
    public static AsPoint getDeceleration2Pos(AsPoint nowPos, AsPoint endPos, float ratio, float diffMin, float speedMax = 0)
    {
        AsPoint ret;
        float dif = AsPoint.distance( nowPos, endPos );
        if( dif > diffMin ) {
            // This eases the distance toward 0 with the given ratio, then moves back along the
            // same line from endPos.
            dif = getDeceleration2N( dif, 0, ratio, diffMin, speedMax);
            ret = nowPos.subtract( endPos );
            ret.normalize( dif );
            ret = endPos.add( ret );
        }
        else {
            // Within diffMin the result is endPos.clone() instead of a point computed from nowPos.
            ret = endPos.clone();
        }
        return ret;
    }

    // 最初：ゆっくり　真ん中：早い   終わり：ゆっくり
    // power：大きほど中央値でのスピードが大きい  power = 1.3 ～ 1.8 に設定しれば良し
    public static float getEasingN( int startFrame, int endFrame, float startVal, float endVal, float power, int frame )
    { 
        if( startFrame >= frame ) return startVal;
        if( endFrame <= frame ) return endVal;

        float ratio = ( frame - startFrame ) / AScomp.toFloat( endFrame - startFrame );
        
        // calc is (1 - |2t - 1|) raised to power. For t = 0.25 and power 2 it is 0.25, so ratio
        // becomes 0.125, and t = 0.75 mirrors to 0.875. A power above 1 slows both ends and speeds
        // up the middle.
        var calc = Mathf.Pow ( 1 - Mathf.Abs ( AScomp.toFloat( ratio * 2 - 1 ) ), power );
        ratio = ( ratio > 0.5f ) ? 1 - calc * 0.5f : calc * 0.5f;
        float val = startVal + ( endVal - startVal ) * ratio;
        return val;
    }

    // 0% から 100％ の比率間を補間する (1.0 = 100％)
    public static float getRatioN( float startVal, float endVal, float ratio )
    {
        // ratio is clamped to 0 to 1; from 10 to 20 at 0.25 the result is 12.5.
        if( ratio <= 0 ) return startVal;
        if( ratio >= 1 ) return endVal;
        
        float val = startVal + ( endVal - startVal ) * ratio;
        return val;
    }
}
