[grdList]
select mst_kbn, han_cd, han_name, sort_key
  from m_hanyo
 where (coalesce(@mst_kbn, '') = '' or mst_kbn = @mst_kbn)
 order by mst_kbn, sort_key, han_cd
